/*
 * Adds previous/next paging on top of an open ContractDetailView, so the player can step through
 * pending offers with expected teams' offers first. enableContracts rebuilds that sorted list on
 * every read, and _currentContractIndex points into it, starting at the offer currentView shows.
 * Paging wraps at both ends and closes the current detail view after detaching its close callback
 * and paging link. After a short delay it creates a detail view for the new index, which inherits
 * both. refreshMoreView updates the counter text and button state, and animates the buttons as a
 * hint until the player has paged once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ContractMoreView : MonoBehaviour {

	public static ContractMoreView instance;
	
	/// <summary>
	/// Real time of the last accepted page turn; a press within 0.8 s of it is ignored.
	/// </summary>
	private float _lastTime = 0;
	/// <summary>
	/// Zero-based position in enableContracts; the counter shows this value plus one.
	/// </summary>
	private int _currentContractIndex = 0;
	public ContractDetailView currentView;
	
	/// <summary>
	/// PlayerPrefs key set on the first page turn. While it is absent, the buttons play their hint
	/// animation.
	/// </summary>
	private string hintCookieName = "moreContractHint";
	
	public static ContractMoreView create (ContractDetailView cv)
	{
		GameObject go = Resources.Load<GameObject>("ui/league/ContractMoreView");
		GameObject newView = GameObject.Instantiate(go);
		ContractMoreView view= newView.GetComponent<ContractMoreView>();
		
		view.currentView = cv;
		
		return view;
	}
	
	void Awake ()
	{
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
		
		List<PendingContractVO> ps = enableContracts;
		// Paging starts from the offer already on screen, matched by reference.
		_currentContractIndex = ps.FindIndex(p=>p == currentView.pvo);
		
		refreshMoreView();
		
	}
	
	public void onNext ()
	{
		// realtimeSinceStartup is not scaled by Time.timeScale, so the 0.8 s gap is measured in
		// wall time.
		if(Time.realtimeSinceStartup - _lastTime < 0.8f)
			return;
		
		_lastTime = Time.realtimeSinceStartup;
		PlayerPrefs.SetInt(hintCookieName,1);
		
		List<PendingContractVO> ps = enableContracts;
		++_currentContractIndex;
		// Wraps forward: with 3 offers, index 2 becomes 3 and is reset to 0.
		if(_currentContractIndex >= ps.Count)
		{
			_currentContractIndex = 0;
		}
		
		refreshMoreView();
		switchContract(false);
	}
	
	public void onPrev ()
	{
		if(Time.realtimeSinceStartup - _lastTime < 0.8f)
			return;
		
		_lastTime = Time.realtimeSinceStartup;
		PlayerPrefs.SetInt(hintCookieName,1);
		
		List<PendingContractVO> ps = enableContracts;
		--_currentContractIndex;
		if(_currentContractIndex < 0)
		{
			// Wraps backward: with 3 offers, index -1 becomes 2.
			_currentContractIndex = ps.Count - 1;
		}
		
		refreshMoreView();
		switchContract(true);
		
	}
	
	private void switchContract (bool left2Right)
	{
		if(currentView == null)
			return;
		
		// The callback and paging link are saved here, cleared on the old view before its onClose,
		// and handed to the replacement view below.
		Action closeHandler = currentView.onCloseHandler;
		ContractMoreView moreView = currentView.moreView;
		
		// The outgoing panel gets a linear 0.35 s slide, and the new panel gets the opposite
		// direction. For example, paging back sets bottomToTop here and topToBottom on the new
		// view.
		currentView.transform.Find("Panel").GetComponent<UISlideEffect>().hideEase = DG.Tweening.Ease.Linear;
		currentView.transform.Find("Panel").GetComponent<UISlideEffect>().duration = 0.35f;
		currentView.transform.Find("Panel").GetComponent<UISlideEffect>().showEffect = left2Right ?SlideDirection.bottomToTop:SlideDirection.topToBottom;
		currentView.moreView = null;
		currentView.onCloseHandler = null;
		currentView.onClose();
		
		DelayCall.call(p=>{
			
			List<PendingContractVO> ps = enableContracts;
			// The list is read again when the delay ends, using whatever _currentContractIndex
			// holds at that moment.
			ContractDetailView cv = ContractDetailView.create(ps[_currentContractIndex],closeHandler);
			cv.type = ContractDetailViewType.MULTIPLE_CONTRACTS;
			cv.moreView = moreView;
			cv.transform.Find("Panel").GetComponent<UISlideEffect>().showEffect = left2Right ?SlideDirection.topToBottom:SlideDirection.bottomToTop;
			
			// Later page turns and onClickBack act on this new view.
			this.currentView = cv;
		},.1f);
		
	}
	
	private void refreshMoreView ()
	{
		List<PendingContractVO> ps = enableContracts;
		Button nextBtn = transform.Find("Panel/nextBtn").GetComponent<Button>();
		Button preBtn = transform.Find("Panel/preBtn").GetComponent<Button>();
		Text text = transform.Find("Panel/Text").GetComponent<Text>();
		
		// Both buttons are disabled when a next contract is already set or there is at most one
		// offer.
		if(CookieForLeague.currentLeagueData.nextContract != null || ps.Count <= 1)
		{
			nextBtn.interactable = preBtn.interactable = false;
			text.text = "1/1";
		}
		
		text.text = (_currentContractIndex+1) + "/" + ps.Count;
		
		// Otherwise the Animators are stopped and the scale is reset to 1, so the buttons are not
		// left at a mid-animation size.
		if(ps.Count > 1 && !PlayerPrefs.HasKey(hintCookieName))
		{
			nextBtn.GetComponent<Animator>().enabled = true;
			preBtn.GetComponent<Animator>().enabled = true;
		}
		else
		{
			nextBtn.GetComponent<Animator>().enabled = false;
			preBtn.GetComponent<Animator>().enabled = false;
			
			nextBtn.transform.localScale = Vector3.one;
			preBtn.transform.localScale = Vector3.one;
		}
	}
	
	private List<PendingContractVO> enableContracts {
		get {
			LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
			// FindAll with an always-true predicate copies the list, so sorting leaves the stored
			// pendingContracts order unchanged.
			List<PendingContractVO> ps = statusVO.pendingContracts.FindAll(p=>true);
			ps.Sort((PendingContractVO p1,PendingContractVO p2)=>{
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
			
			return ps;
		}
	}
	
	//--events
	
	public void onClickBack()
	{
		// Closes the detail view as well as this paging view.
		if(currentView != null)
		{
			currentView.onClose();
		}
		
		onClose();
	}
	
	public void onClose ()
	{
		GetComponentInChildren<UISlideEffect>().hide();
	}
	
	void OnDestroy ()
	{
		instance = null;
	}
}
