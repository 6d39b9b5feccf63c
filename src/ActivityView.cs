using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hub's activities: the event matches (with the number still open to play) and the
/// coin-kick practice in the academy. Closing goes back to the league hub.
/// </summary>
public class ActivityView : MonoBehaviour
{
	public static ActivityView create()
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/ActivityView");
		GameObject go = GameObject.Instantiate(prefab);
		return go.GetComponent<ActivityView>();
	}

	void Start()
	{
		transform.Find("Panel/event/numTxt").GetComponent<Text>().text = EventUtil.eventNum.ToString();
	}

	public void onEvent()
	{
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		Destroy(gameObject);
		EventView.create();
	}

	/// <summary>
	/// The practice runs in the academy; its pause button asks to quit back to the league.
	/// </summary>
	public void onCoinKick()
	{
		LeagueSession.instance.isPracticeForCoinKick = true;
		// the session goes on into the KickScene, where the pause button reads the flag
		DontDestroyOnLoad(LeagueSession.instance.gameObject);
		new StartAcademyCommand().excute();
	}

	public void close()
	{
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		Destroy(gameObject);
		LeagueMainView.create();
	}
}
