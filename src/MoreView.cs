using UnityEngine;

/// <summary>
/// The hub's "more" menu: the custom team, the skills and the Google Play boards. The custom
/// team and skill screens come back to a new MoreView; the boards open over this one.
/// </summary>
public class MoreView : MonoBehaviour
{
	public static MoreView create()
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/MoreView");
		GameObject go = GameObject.Instantiate(prefab);
		return go.GetComponent<MoreView>();
	}

	public void onCustomTeam()
	{
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		Destroy(gameObject);
		CustomTeamView.create();
	}

	public void onSkill()
	{
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		Destroy(gameObject);
		SkillView.create(true);
	}

	public void onSubmitScore()
	{
		SubmitScoreView.create();
	}

	public void close()
	{
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		Destroy(gameObject);
		LeagueMainView.create();
	}
}
