using UnityEngine;

/// <summary>
/// The first contract offers (ContractRender rows, marked green when tapped); the offer tapped
/// becomes the contract the career goes on with.
/// </summary>
public class ChooseFirstContractView : MonoBehaviour
{
	public void onChooseContract(PendingContractVO pvo)
	{
		CookieForLeague.currentLeagueData.nextContract = pvo;
	}
}
