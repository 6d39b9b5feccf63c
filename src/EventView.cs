using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The event matches that have not ended (EventRender rows). Each costs its gems and is played
/// as the league session's encounter for the team the player picks; a won event shows done.
/// With no events loaded it downloads them again. Closing goes back to the activities.
/// </summary>
public class EventView : MonoBehaviour
{
	public SimpleVList list;

	public static EventView create()
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/EventView");
		GameObject go = GameObject.Instantiate(prefab);
		return go.GetComponent<EventView>();
	}

	void Start()
	{
		if (!EventConfProxy.instance.inited)
		{
			transform.Find("Panel/hintTxt").GetComponent<Text>().text = LM.getText("loadingEvents");
			EventLoader.instance.retry(refreshView);
			return;
		}
		refreshView();
	}

	private void refreshView()
	{
		// the download may end after the view closed
		if (this == null)
		{
			return;
		}
		var events = EventConfProxy.instance.getEventList().FindAll(p => !EventUtil.isOutDate(p));
		list.dataProvider = DataProviderUtil.getDataProvier(events);
		transform.Find("Panel/hintTxt").GetComponent<Text>().text = events.Count == 0 ? LM.getText("noEvent") : string.Empty;
	}

	public static bool isDone(EventVO vo)
	{
		return CookieForLeague.currentLeagueData.finishedEvents.Find(p => p.id == vo.id) != null;
	}

	/// <summary>
	/// EventUtil's rules: the level and the server time allow events, and this one has not ended
	/// and is not won yet.
	/// </summary>
	public static bool canPlay(EventVO vo)
	{
		return EventUtil.haveEvent && !EventUtil.isOutDate(vo) && !isDone(vo);
	}

	public void onPlay(string eventID, int myTeam)
	{
		EventVO vo = EventConfProxy.instance.getEventVO(eventID);
		if (!canPlay(vo))
		{
			return;
		}
		if (GemsUtil.gems < vo.costGems)
		{
			Alert.create(LM.getText("noGemAlert"), () =>
			{
				new ShowBuyCoinViewCommand().excute(false, true);
			}, null, true);
			return;
		}
		GemsUtil.changeGems(-vo.costGems, true);
		LeagueSession.instance.onGemChange();

		EncounterVO evo = new EncounterVO();
		evo.team1 = vo.team1;
		evo.team2 = vo.team2;
		evo.myTeam = myTeam;
		evo.isEvent = true;
		evo.eventVO = vo;
		LeagueSession.instance.evo = evo;
		MatchSimulateView.create(evo);
		Destroy(gameObject);
	}

	public void close()
	{
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		Destroy(gameObject);
		ActivityView.create();
	}
}
