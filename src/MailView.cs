using UnityEngine;

/// <summary>
/// The player's mail (the career's mails, MailRender rows): tapping one reads it. Closing goes
/// back to the league hub.
/// </summary>
public class MailView : MonoBehaviour
{
	public SimpleVList list;

	public static MailView create()
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/MailView");
		GameObject go = GameObject.Instantiate(prefab);
		return go.GetComponent<MailView>();
	}

	void Start()
	{
		list.dataProvider = DataProviderUtil.getDataProvier(CookieForLeague.currentLeagueData.mails);
	}

	public void close()
	{
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		Destroy(gameObject);
		LeagueMainView.create();
	}
}
