/*
 * Draws one list row for a PendingContractVO: the name of the team's initial league and the team
 * name, its star rating, a status label and the team's nation flag. The label shows closed first,
 * else accepted, else negotiated when the fee or salary rose above a nonzero original amount;
 * otherwise it is hidden. A click forwards the offer to the nearest onChooseContract receiver up
 * the hierarchy, such as ContractListView or ContractMoreView's owner.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContractRender : ARender {
	
	public Color acceptedColor;
	public Color newContractColor;
	public Color closedColor;
	
	public override void onClickRender ()
	{
		base.onClickRender ();
		
		// DontRequireReceiver lets this row sit under parents that have no onChooseContract.
		SendMessageUpwards("onChooseContract",data as PendingContractVO,SendMessageOptions.DontRequireReceiver);
		if(GetComponentInParent<ChooseFirstContractView>() != null)
		{

			// Under ChooseFirstContractView, the clicked row is tinted green with its G channel at
			// 200/255.
			GetComponent<Image>().color = new Color(0,1/255f * 200f,0,1);
		}
	}
	
	protected override void refreshView ()
	{
		base.refreshView ();
		
		PendingContractVO pvo = data as PendingContractVO;
		
		transform.GetComponentInChildren<Text>().text = LeagueConfProxy.instance.getLeagueVOByIndex(TeamsConfigProxy.instance.getTeamVOByID(pvo.team).initLeagueIndex).name + " - " + TeamsConfigProxy.instance.getTeamVOByID(pvo.team).name;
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
		
		int nationID = TeamsConfigProxy.instance.getTeamVOByID(pvo.team).nationID;
		string icon = NationConfProxy.instance.getNationByID(nationID).icon;
		
		// The flag sprite is loaded from Resources using the nation's icon path.
		transform.Find("flag").GetComponent<Image>().sprite = Resources.Load<Sprite>(icon);
		
		
	}
}
