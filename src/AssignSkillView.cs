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
		GameObject go = GameObject.Instantiate(prefab);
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
		if (StatisticsUtil.enableSkills <= 0 || skillAt(skill, index) >= 100)
		{
			SoundManager.playSound(SoundManager.instance.error);
			return;
		}
		skillAt(skill, index)++;
		CookieForLeague.saveCurrentLeague();
		SoundManager.playSound(SoundManager.instance.selectSomething);
		refreshView();
	}

	/// <summary>
	/// The skill at index (0 power .. 4 dribble), to read or to add to.
	/// </summary>
	private static ref int skillAt(PlayerSkillVO skill, int index)
	{
		switch (index)
		{
			case 0: return ref skill.power;
			case 1: return ref skill.spin;
			case 2: return ref skill.drop;
			case 3: return ref skill.volly;
			case 4: return ref skill.dribble;
			default: throw new System.IndexOutOfRangeException();
		}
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
