using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The saved replays of the career's save slot and its used and total replay slots; more slots
/// are bought in AddReplaySlotsView. Closing goes back to the league hub.
/// </summary>
public class ReplayView : MonoBehaviour
{
	public SimpleVList list;

	public static ReplayView create(bool fromMatch)
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/ReplayView");
		GameObject go = GameObject.Instantiate(prefab);
		return go.GetComponent<ReplayView>();
	}

	void Start()
	{
		LeagueSession.instance.onReplaySlotChange += refreshView;
		refreshView();
	}

	private void refreshView()
	{
		LeagueStatusVO lvo = CookieForLeague.currentLeagueData;
		List<ReplaySimpleData> replays = CookieForReplay.getReplayList(lvo.saveSlotID);
		list.dataProvider = DataProviderUtil.getDataProvier(replays);
		// as AddReplaySlotsView's header: used slots over capacity
		transform.Find("Panel/top/Text").GetComponent<Text>().text = LM.getText("replays") + "(" + replays.Count + "/" + lvo.maxReplays + ")";
	}

	public void onAddSlots()
	{
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		AddReplaySlotsView.create();
	}

	public void close()
	{
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		Destroy(gameObject);
		LeagueMainView.create();
	}

	void OnDestroy()
	{
		if (LeagueSession.hasInstance)
		{
			LeagueSession.instance.onReplaySlotChange -= refreshView;
		}
	}
}
