/*
 * Shows the current league's pending contract offers in a scrolling list, with offers from
 * expected teams sorted first, and lets the player open one offer or add an expected team. Awake
 * records the static instance and OnDestroy clears it, and create uses that instance to allow only
 * one view at a time. Start runs AddTeamInvitationCommand before refreshView builds the list, so
 * any invitations it adds are already in the list. Choosing an offer hides this canvas and opens
 * ContractDetailView with onBack as its close callback. onBack either replaces this view with
 * LeagueMainView once a next contract is set, or rebuilds the list and fades it back in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ContractListView : MonoBehaviour {

	public static ContractListView instance;
	
	/// <summary>
	/// Seconds close waits for the slide-out to play before it destroys the view and opens
	/// LeagueMainView.
	/// </summary>
	private float hideDuration = 1f;
	
	
	public static ContractListView create ()
	{
		if(instance != null)
		{
			// A second call while a view exists returns null, so callers must check the result.
			return null;		
		}
		
		GameObject go = Resources.Load<GameObject>("ui/league/ContractListView");
		GameObject newView = GameObject.Instantiate(go);
		ContractListView view = newView.GetComponent<ContractListView>();
		
		return view;
	}
	
	void Awake ()
	{
		instance = this;
	}
	// Use this for initialization
	void Start () {
		
		new AddTeamInvitationCommand().exucte();
		
		refreshView();
		
	}
	
	private void refreshView ()
	{
		LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
		
		// The hint row is shown only while no expected team is set.
		transform.Find("Panel/mask/list/expectTeam").gameObject.SetActive(statusVO.expectTeams.Count == 0);
		
		//-- 将期待的球队合同排到最前
		List<PendingContractVO> dataSource = new List<PendingContractVO>(statusVO.pendingContracts.ToArray());
		// A preferred offer goes before one that is not; two of the same kind compare equal.
		dataSource.Sort((PendingContractVO p1,PendingContractVO p2)=>{
			// An offer counts as preferred when its team id is in expectTeams. For example, with
			// expectTeams [7], offers for teams 3 and 7 are listed as 7, then 3.
			if(statusVO.expectTeams.FindIndex((int p)=>{return p == p1.team;}) >= 0 && statusVO.expectTeams.FindIndex((int p)=>{return p == p2.team;}) < 0)
			{
				return -1;
			}
			else if(statusVO.expectTeams.FindIndex((int p)=>{return p == p2.team;}) >= 0 && statusVO.expectTeams.FindIndex((int p)=>{return p == p1.team;}) < 0)
			{
				return 1;
			}
			return 0;
		});
		
		GetComponentInChildren<SimpleVList>().dataProvider = DataProviderUtil.getDataProvier(dataSource);
	}
	
	public void onChooseContract (PendingContractVO c)
	{
		// The canvas is only disabled, not destroyed, so onBack can show this same view again.
		GetComponent<Canvas>().enabled = false;
		DelayCall.call(o=>{
			ContractDetailView view = ContractDetailView.create(c,onBack);
			view.type = ContractDetailViewType.MULTIPLE_CONTRACTS;
		},0);
	}
	
	void onBack()
	{
		// Once a next contract is chosen, the list gives way to the league main view.
		if(CookieForLeague.currentLeagueData.nextContract != null)
		{
			GameObject.Destroy(gameObject);
			LeagueMainView.create();
			return;
		}
		
		refreshView();
		
		GetComponent<Canvas>().enabled = true;
		// Alpha is reset to 0 before the half-second fade, so the list fades in from fully
		// transparent.
		GetComponent<Canvas>().GetComponent<CanvasGroup>().alpha = 0;
		GetComponent<Canvas>().GetComponent<CanvasGroup>().DOFade(1,0.5f);
	}
	
	public void onSet ()
	{
		// The view stays hidden while the team picker is open. Every path through the callback
		// ends in onBack, which restores or replaces this view.
		GetComponent<Canvas>().enabled = false;
		LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
		ChooseLeagueAndTeamView.create(
			(string p)=>{
				// A null or empty result means nothing was picked, so only the view is restored.
				if(!string.IsNullOrEmpty(p))
				{
					// 添加对该球队的期待
					int teamID = Int32.Parse(p);
					CookieForLeague.currentLeagueData.expectTeams.Add(Int32.Parse(p));
					
					// 若添加的球队已经在pendingList中
					if(statusVO.pendingContracts.Find((PendingContractVO q) => { return q.team == teamID; }) != null)
					{
						Debug.LogWarning("expect team have been in pendingList");
					}
					else
					{
						// An invitation is added only when no pending offer for that team exists
						// yet. In both cases the new expected team is saved.
						new AddTeamInvitationCommand().addContract(statusVO,TeamsConfigProxy.instance.getTeamVOByID(teamID));
					}
					
					CookieForLeague.saveCurrentLeague();
				}
				onBack();
			}
		);
	}
	
	
	public void close ()
	{
		UISlideEffect[] all = GetComponentsInChildren<UISlideEffect>();
		for(int i=0;i<all.Length;++i)
		{
			all[i].hide (false);
		}
		
		LeagueSession.instance.slidingUI();
		
		DelayCall.call(p=>{
			GameObject.Destroy(gameObject);
			LeagueMainView.create();
		},hideDuration);
	}
	
	//--events
	void OnDestroy ()
	{
		instance = null;
	}
}
