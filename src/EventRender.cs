using UnityEngine.UI;

/// <summary>
/// One event of EventView: its name, the two teams (a tap on one plays the event for it), the
/// coins and exp of a win, its gem cost and suggested level, and whether it is done or locked.
/// </summary>
public class EventRender : ARender
{
	protected override void refreshView()
	{
		EventVO vo = data as EventVO;
		bool canPlay = EventView.canPlay(vo);
		transform.Find("Panel/nameTxt").GetComponent<Text>().text = vo.name;
		transform.Find("Panel/t1/Text").GetComponent<Text>().text = TeamsConfigProxy.instance.getTeamVOByID(vo.team1).name;
		transform.Find("Panel/t2/Text").GetComponent<Text>().text = TeamsConfigProxy.instance.getTeamVOByID(vo.team2).name;
		transform.Find("Panel/awardTxt").GetComponent<Text>().text = LM.getText("coinsadd_", vo.awardCoins) + " " + LM.getText("expadd_", vo.exp);
		transform.Find("Panel/costTxt").GetComponent<Text>().text = LM.getText("gtcost_", vo.costGems);
		transform.Find("Panel/lvTxt").GetComponent<Text>().text = LM.getText("suggestLv_", vo.suggestLv);
		transform.Find("Panel/statusTxt").GetComponent<Text>().text = EventView.isDone(vo) ? LM.getText("eventDone") : canPlay ? string.Empty : LM.getText("eventLocked");
		transform.Find("Panel/t1").GetComponent<Button>().interactable = canPlay;
		transform.Find("Panel/t2").GetComponent<Button>().interactable = canPlay;
	}

	public void onPlay(bool home)
	{
		EventVO vo = data as EventVO;
		GetComponentInParent<EventView>().onPlay(vo.id, home ? vo.team1 : vo.team2);
	}
}
