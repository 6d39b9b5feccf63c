/*
 * Draws the same offer row as ContractRender, with current standings added. The league name comes
 * from WorldSimulator's present league index for the team, and the team name is followed by
 * StatisticsUtil's order for it. The up and down markers follow StatisticsUtil.isInUpgrade and
 * isInDegrade. The flag uses the nation of the team's initial league, and a click only forwards
 * the offer, with no tint.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContractRenderWithOrder : ARender {
	
	public Color acceptedColor;
	public Color newContractColor;
	public Color closedColor;
	
	public override void onClickRender ()
	{
		base.onClickRender ();
		
		SendMessageUpwards("onChooseContract",data as PendingContractVO,SendMessageOptions.DontRequireReceiver);
	}
	
	protected override void refreshView ()
	{
		base.refreshView ();
		
		PendingContractVO pvo = data as PendingContractVO;
		
		// The text reads as "League - Team (n)", where n is StatisticsUtil.getTeamOrder for the
		// team and the league is where WorldSimulator places the team now, not its initial league.
		transform.GetComponentInChildren<Text>().text = LeagueConfProxy.instance.getLeagueVOByIndex(WorldSimulator.getTeamLeagueIndex(pvo.team)).name + " - " + TeamsConfigProxy.instance.getTeamVOByID(pvo.team).name + " (" + StatisticsUtil.getTeamOrder(pvo.team) + ")";
		transform.GetComponentInChildren<TeamStarBar>().star = TeamsConfigProxy.instance.getTeamVOByID(pvo.team).star;
		
		//--status
		transform.Find("status").gameObject.SetActive(true);
		
		if(pvo.closed)
		{
			transform.Find("status/Text").GetComponent<Text>().text = LM.getText("contract_closed");
			transform.Find("status/Text").GetComponent<Text>().color = closedColor;
		}
		else if(pvo.teamAccepted)
		{
			transform.Find("status/Text").GetComponent<Text>().text = LM.getText("contract_accepted");
			transform.Find("status/Text").GetComponent<Text>().color = acceptedColor;
		}
		else if(pvo.contract.transterFee > pvo.orgTransferFee && pvo.orgTransferFee != 0 || pvo.contract.salary > pvo.orgSalary && pvo.orgSalary!= 0)
		{
			transform.Find("status/Text").GetComponent<Text>().text = LM.getText("contract_nego");
			transform.Find("status/Text").GetComponent<Text>().color = newContractColor;
		}
		else
		{
			transform.Find("status").gameObject.SetActive(false);
		}
		
		// The nation comes from the team's initial league, so this flag can differ from
		// ContractRender's, which uses the team's own nationID.
		int nationID = LeagueConfProxy.instance.getLeagueVOByIndex(TeamsConfigProxy.instance.getTeamVOByID(pvo.team).initLeagueIndex).nationID;
		string icon = NationConfProxy.instance.getNationByID(nationID).icon;
		
		transform.Find("flag").GetComponent<Image>().sprite = Resources.Load<Sprite>(icon);
		
		// Each marker is set on every refresh, so a reused row never keeps a stale arrow.
		transform.Find("up").gameObject.SetActive(StatisticsUtil.isInUpgrade(pvo.team));
		transform.Find("down").gameObject.SetActive(StatisticsUtil.isInDegrade(pvo.team));
	}
}
