/*
 * Fills one list row from a CupHistoryVO with the cup and team names, the final rank, and the
 * player's goals, assists and their ranks.
 */
using UnityEngine.UI;
using UnityEngine;

public class CupHistoryRender : ARender
{
	public Text nameTxt;
	public Text orderTxt;
	public Text goalTxt;
	public Text assistTxt;
	public Text assistOrderTxt;
	public Text goalOrderTxt;
	public Image icon;

	protected override void refreshView ()
	{
		base.refreshView ();

		CupHistoryVO vo = data as CupHistoryVO;
		nameTxt.text = CupConfProxy.instance.getCupVO (vo.cupID).name + " - " +
		TeamsConfigProxy.instance.getTeamVOByID (vo.team).name;

		orderTxt.text = LM.getText ("rank_", CupSimulator.getOrderName (vo.order));
		goalTxt.GetComponent<Text> ().text = LM.getText ("goal") + ": " + vo.playerGoals;
		assistTxt.GetComponent<Text> ().text = LM.getText ("assist") + ": " + vo.playerAssists;
		// A goal or assist rank of zero or below means there is no rank, and it is shown as N/A.
		goalOrderTxt.text = LM.getText ("rank_", (vo.goalOrder > 0 ? vo.goalOrder.ToString () : "N/A"));
		assistOrderTxt.text = LM.getText ("rank_", (vo.assistOrder > 0 ? vo.assistOrder.ToString () : "N/A"));
		// Only an order of 1 keeps the icon at full color; every other order greys it.
		icon.color = (vo.order == 1 ? Color.white : Color.gray);
	}
}
