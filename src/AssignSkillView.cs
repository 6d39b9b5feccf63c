using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Spends the free skill points: each addSkill puts one point into power, spin, drop, volly or
/// dribble (0..4, each up to 100). Closing goes on to the event list when opened from an event
/// result, else to the league hub.
/// </summary>
public class AssignSkillView : MonoBehaviour
{
	public bool backToEventView;

	public static AssignSkillView create()
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/AssignSkillView");
		GameObject go = GameObject.Instantiate<GameObject>(prefab);
		return go.GetComponent<AssignSkillView>();
	}

	void Start()
	{
		refreshView();
	}

	private void refreshView()
	{
		PlayerSkillVO skill = CookieForLeague.currentLeagueData.skill;
		transform.Find("Panel/pointsTxt").GetComponent<Text>().text = StatisticsUtil.enableSkills.ToString();
		transform.Find("Panel/powerTxt").GetComponent<Text>().text = skill.power.ToString();
		transform.Find("Panel/spinTxt").GetComponent<Text>().text = skill.spin.ToString();
		transform.Find("Panel/dropTxt").GetComponent<Text>().text = skill.drop.ToString();
		transform.Find("Panel/vollyTxt").GetComponent<Text>().text = skill.volly.ToString();
		transform.Find("Panel/dribbleTxt").GetComponent<Text>().text = skill.dribble.ToString();
	}

	public void addSkill(int index)
	{
		PlayerSkillVO skill = CookieForLeague.currentLeagueData.skill;
		int[] values = { skill.power, skill.spin, skill.drop, skill.volly, skill.dribble };
		if (StatisticsUtil.enableSkills <= 0 || values[index] >= 100)
		{
			SoundManager.playSound(SoundManager.instance.error);
			return;
		}
		if (index == 0) skill.power++;
		if (index == 1) skill.spin++;
		if (index == 2) skill.drop++;
		if (index == 3) skill.volly++;
		if (index == 4) skill.dribble++;
		CookieForLeague.saveCurrentLeague();
		SoundManager.playSound(SoundManager.instance.selectSomething);
		refreshView();
	}

	public void close()
	{
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		Destroy(gameObject);
		if (backToEventView)
		{
			EventView.create();
		}
		else
		{
			LeagueMainView.create();
		}
	}
}
