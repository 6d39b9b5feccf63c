using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One contract offer: team, salary, transfer fee and final award. Accepting makes it the next
/// contract. Shown as one of several offers, it brings a ContractMoreView to page through them.
/// </summary>
public class ContractDetailView : MonoBehaviour
{
	public PendingContractVO pvo;
	public Action onCloseHandler;

	private bool _multiple;

	/// <summary>The pager of the offers, closed with this view.</summary>
	public ContractMoreView moreView { get; set; }

	public ContractDetailViewType type
	{
		set { _multiple = value == ContractDetailViewType.MULTIPLE_CONTRACTS; }
	}

	public static ContractDetailView create(PendingContractVO pvo, Action onCloseHandler)
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/ContractDetailView");
		GameObject go = GameObject.Instantiate(prefab);
		ContractDetailView view = go.GetComponent<ContractDetailView>();
		view.pvo = pvo;
		view.onCloseHandler = onCloseHandler;
		view.refreshView();
		return view;
	}

	void Start()
	{
		// A pager handed over from the previous offer is kept.
		if (_multiple && moreView == null)
		{
			moreView = ContractMoreView.create(this);
		}
	}

	private void refreshView()
	{
		Transform panel = transform.Find("Panel");
		panel.Find("teamTxt").GetComponent<Text>().text = TeamsConfigProxy.instance.getTeamVOByID(pvo.team).name;
		panel.Find("salaryTxt").GetComponent<Text>().text = pvo.contract.salary.ToString();
		panel.Find("feeTxt").GetComponent<Text>().text = pvo.contract.transterFee.ToString();
		panel.Find("awardTxt").GetComponent<Text>().text = pvo.contract.finalAward.ToString();
		// A closed offer, or a season that already has its next contract, cannot be accepted.
		panel.Find("acceptBtn").gameObject.SetActive(!pvo.closed && CookieForLeague.currentLeagueData.nextContract == null);
	}

	public void onAccept()
	{
		CookieForLeague.currentLeagueData.nextContract = pvo;
		CookieForLeague.saveCurrentLeague();
		SoundManager.playSound(SoundManager.instance.pruchaseSuccess);
		onClose();
	}

	/// <summary>
	/// Slides out (the view goes with it), closes the pager and runs the close handler.
	/// </summary>
	public void onClose()
	{
		transform.Find("Panel").GetComponent<UISlideEffect>().hide();
		if (moreView != null)
		{
			moreView.onClose();
		}
		if (onCloseHandler != null)
		{
			onCloseHandler();
		}
	}
}
