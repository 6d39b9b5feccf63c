/*
 * Shows the season-end review of the player's contract: each target is marked done or undone in a
 * timed reveal, and every undone mark cuts the coin award. create may pass a contract; otherwise
 * Start falls back to the saved myContract. Awake destroys the view at once if the final award was
 * already taken. checkIsDone sets the marks and _isAllDone, and show schedules the pop-in tweens
 * that make the deductions and animate the counter. A final delayed call enables the continue
 * button, and onContinue then pays out _coins once, records finishContract, saves and slides the
 * view away.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ContractResultView : MonoBehaviour {
	
	public static ContractResultView instance;
	
	private ContractVO contract;
	
	/// <summary>
	/// Starts true and is cleared by any missed target in checkIsDone.
	/// </summary>
	private bool _isAllDone = true;
	
	public Color doneColor;
	public Color undoneColor;
	
	/// <summary>
	/// Invoked once when the continue button becomes usable, then cleared.
	/// </summary>
	public Action onBtnEnableCallBack;
	
	/// <summary>
	/// Stops a second press from running onContinue again.
	/// </summary>
	private bool _hiding = false;
	
	/// <summary>
	/// Coins still to be paid. It starts at finalAward and drops by 15 % of finalAward for each
	/// undone mark revealed.
	/// </summary>
	private int _coins = 0;
	
	public static ContractResultView create (ContractVO cvo)
	{
		GameObject go = Resources.Load<GameObject>("ui/league/ContractResultView");
		GameObject newView = GameObject.Instantiate(go);
		ContractResultView view = newView.GetComponent<ContractResultView>();
		
		view.contract = cvo;
		
		return view;
	}
	
	// Use this for initialization
	void Awake () {
		
		// A view for an award already collected destroys itself without setting instance.
		if(CookieForLeague.currentLeagueData.finalAwardGot)
		{
			Debug.LogWarning("You have got final award !");
			
			GameObject.Destroy(gameObject);
			return;
		}
		
		instance = this;
	}
	
	void Start ()
	{
		if(contract == null)
		{
			contract  = CookieForLeague.currentLeagueData.myContract;
		}
		
		_coins = contract.finalAward;
		
		transform.Find("Panel/top").GetComponentInChildren<Text>().text = TeamsConfigProxy.instance.getTeamVOByID(CookieForLeague.currentLeagueData.myTeam).name;
		
		Transform expection = transform.Find("Panel/expection");
		
		// A negative teamOrder target means only keeping the league. A target of 1 has its own
		// text, and any other value is formatted into c_teamOrder.
		expection.Find("teamOrder").GetComponentInChildren<Text>().text = 
			contract.teamOrder < 0?LM.getText("keepLeague") :(contract.teamOrder == 1?LM.getText("c_teamOrder1"):LM.getText("c_teamOrder",contract.teamOrder));
		
		expection.Find("goalNum").GetComponentInChildren<Text>().text = LM.getText("c_goalNum",contract.goalNum.ToString());
		
		expection.Find("assistNum").GetComponentInChildren<Text>().text = LM.getText("c_assitNum",contract.assistNum.ToString());
		// Ratios are stored as fractions and shown as whole percentages, so 0.45 is shown as 45.
		expection.Find("goalRatio").GetComponentInChildren<Text>().text = LM.getText("c_goalRatio",Mathf.RoundToInt(contract.goalRatio * 100));
		expection.Find("passRatio").GetComponentInChildren<Text>().text = LM.getText("c_passRatio",Mathf.RoundToInt(contract.passRatio * 100));
		
		transform.Find("Panel/expection/award/Panel/coin/Text").GetComponent<Text>().text = _coins.ToString();
		
		// _isAllDone is settled when checkIsDone returns, even though the status bar stays hidden
		// until the reveal ends.
		checkIsDone();
		
		transform.Find("Panel/status/bg").GetComponent<Image>().color = _isAllDone ? doneColor:undoneColor;
		transform.Find("Panel/status/Text").GetComponent<Text>().text = _isAllDone ? LM.getText("allContractDone") : LM.getText("allContractUnDone");
	}
	
	private void checkIsDone ()
	{
		// The status bar and the continue button are held back until the last mark has been
		// revealed.
		transform.Find("Panel/status").gameObject.SetActive(false);
		transform.Find("Panel/bottom").GetComponentInChildren<Button>().interactable = false;
		
		LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
		
		Transform expection = transform.Find("Panel/expection");
		
		// Reveal start times in seconds for the six targets in order. The last entry also times
		// when the button unlocks.
		List<float> delays = new List<float>(){0.8f,1.5f,2.3f,3.0f,3.7f,4.4f}; 
		
		int teamOrder = StatisticsUtil.teamOrder;
		// A smaller order is a better place, so matching or beating the target passes. A negative
		// target instead passes unless isInDegrade reports the player's team.
		bool teamOrderEnable = teamOrder <= contract.teamOrder;
		if (contract.teamOrder < 0) {
			if(StatisticsUtil.isInDegrade(statusVO.myTeam))
			{
				teamOrderEnable = false;
			}
			else
			{
				teamOrderEnable = true;
			}
		}
		expection.Find("teamOrder/result/done").gameObject.SetActive(teamOrderEnable);
		expection.Find("teamOrder/result/undone").gameObject.SetActive(!teamOrderEnable);
		// Both marks get a tween, but show reacts only to the active one, so each target plays one
		// sound and makes at most one deduction.
		show(expection.Find("teamOrder/result/done"),delays[0]);
		show(expection.Find("teamOrder/result/undone"),delays[0]);
		if(!teamOrderEnable)
		{
			_isAllDone = false;
		}
		
		bool goalEnable = statusVO.playerGoals >= contract.goalNum;
		expection.Find("goalNum/result/done").gameObject.SetActive(goalEnable);
		expection.Find("goalNum/result/undone").gameObject.SetActive(!goalEnable);
		
		show(expection.Find("goalNum/result/done"),delays[1]);
		show(expection.Find("goalNum/result/undone"),delays[1]);
		if(!goalEnable)
		{
			_isAllDone = false;
		}
		
		bool assistEnable = statusVO.playerAssists >= contract.assistNum;
		expection.Find("assistNum/result/done").gameObject.SetActive(assistEnable);
		expection.Find("assistNum/result/undone").gameObject.SetActive(!assistEnable);
		
		show(expection.Find("assistNum/result/done"),delays[2]);
		show(expection.Find("assistNum/result/undone"),delays[2]);
		if(!assistEnable)
		{
			_isAllDone = false;
		}
		
		HistroyVO hvo = MakeHistroyVOUtil.make(statusVO);
		// The measured rate is rounded to whole percent before comparing. For example, an accuracy
		// of 0.496 rounds to 50 and meets a 0.5 target.
		bool goalRateEnable = Mathf.RoundToInt(new HistoryParser(hvo).playerAccurate * 100) >= contract.goalRatio * 100;
		expection.Find("goalRatio/result/done").gameObject.SetActive(goalRateEnable);
		expection.Find("goalRatio/result/undone").gameObject.SetActive(!goalRateEnable);
		
		show(expection.Find("goalRatio/result/done"),delays[3]);
		show(expection.Find("goalRatio/result/undone"),delays[3]);
		if(!goalRateEnable)
		{
			_isAllDone = false;
		}
		
		bool passRateEnable = Mathf.RoundToInt(new HistoryParser(hvo).passSucessRatio * 100) >= contract.passRatio * 100;
		expection.Find("passRatio/result/done").gameObject.SetActive(passRateEnable);
		expection.Find("passRatio/result/undone").gameObject.SetActive(!passRateEnable);
		
		show(expection.Find("passRatio/result/done"),delays[4]);
		show(expection.Find("passRatio/result/undone"),delays[4]);
		
		if(!passRateEnable)
		{
			_isAllDone = false;
		}

		List<CupStatusVO> cups = CupSimulator.getAllJoinedCups(statusVO.myTeam);
		// The cup target applies only when the team joined a cup and the contract sets a positive
		// cupOrder, and only the first joined cup is checked.
		if(cups.Count > 0 && contract.cupOrder > 0)
		{
			expection.Find("cupOrder").gameObject.SetActive(true);
			bool cupOrderEnable = false;
			int cupID = cups[0].cupID;
			int order = CupSimulator.getOrder(statusVO.myTeam,cups[0]);
			if(order <= contract.cupOrder && contract.cupOrder > 0)
			{
				cupOrderEnable = true;
			}
			
			expection.Find("cupOrder").GetComponentInChildren<Text>().text = LM.getText("c_cupOrder",cups[0].info.name,CupSimulator.getOrderName(contract.cupOrder));
			expection.Find("cupOrder/result/done").gameObject.SetActive(cupOrderEnable);
			expection.Find("cupOrder/result/undone").gameObject.SetActive(!cupOrderEnable);
			
			show(expection.Find("cupOrder/result/done"),delays[5]);
			show(expection.Find("cupOrder/result/undone"),delays[5]);
			
			if(!cupOrderEnable)
			{
				_isAllDone = false;
			}
		}
		else
		{
			expection.Find("cupOrder").gameObject.SetActive(false);
		}
		
		transform.Find("Panel/expection/award/Panel/gem").gameObject.SetActive(false);
		
		// This fires 0.35 s after the last reveal starts, which matches the tween length: 4.4 +
		// 0.35 = 4.75 s.
		DelayCall.call(p=>{
			transform.Find("Panel/status").gameObject.SetActive(true);
			transform.Find("Panel/bottom").GetComponentInChildren<Button>().interactable = true;
			SoundManager.playSound(SoundManager.instance.tab);
			if(onBtnEnableCallBack != null)
			{
				onBtnEnableCallBack();
			}
			onBtnEnableCallBack = null;
		},delays[delays.Count-1] + 0.35f);
	}
	
	private void show (Transform t,float delay)
	{
		// Starting at scale zero keeps the mark invisible until its delayed tween begins.
		t.localScale = Vector3.zero;

		t.DOScale(1,0.35f).SetEase(Ease.OutBack).SetDelay(delay).OnStart(()=>{
			if(t.gameObject.activeSelf)
			{
				if(t.gameObject.name.IndexOf("undone") != -1)
				{
					SoundManager.playSound(SoundManager.instance.error,0,0.8f);
					
					// Each miss removes 15 % of the full award, truncated, and the total is
					// floored at 0. For example, 1000 coins with two misses leaves 1000 - 150 -
					// 150 = 700.
					_coins -= (int)(contract.finalAward * 0.15f);
					if(_coins < 0) _coins = 0;
					
					refreshCoin();
				}
				else
				{
					SoundManager.playSound(SoundManager.instance.dong);
				}
			}
		});

	}
	
	public void onContinue ()
	{
		if(_hiding)
			return;
		
		_hiding = true;
		
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		
		// Coins are paid and finishContract is recorded only while the award is untaken. The flag
		// is then set and saved, so a later view destroys itself in Awake.
		if(!CookieForLeague.currentLeagueData.finalAwardGot)
		{
			CoinUtil.changeCoin(_coins,false);
			
			CookieForLeague.currentLeagueData.finishContract = _isAllDone;
 		}
		
		CookieForLeague.currentLeagueData.finalAwardGot = true;

		CookieForLeague.saveCurrentLeague();
		
		GetComponentInChildren<UISlideEffect>().hide(SlideDirection.leftToRight);
		
		DelayCall.call(p=>{
			// After the slide-out, the main view is opened unless one already exists or auto-play
			// is on.
			if(LeagueMainView.instance == null && !GameConfig.AUTO_PLAY)
			{
				LeagueMainView.create();
			}
		},1.0f);
	}
	
	private void refreshCoin()
	{
		Text coinTxt = transform.Find("Panel/expection/award/Panel/coin/Text").GetComponent<Text>();
		int shownCoins = 0;
		// The count tweens from the number currently displayed, so a deduction made mid-tween
		// continues from the shown value. Text that cannot be parsed counts from 0.
		int.TryParse (coinTxt.text, out shownCoins);
		
		DOTween.To(()=>shownCoins,(int p)=>{
			shownCoins = p;
			coinTxt.text = shownCoins.ToString();
			
		}, _coins, 0.5f);
	}
	
	void OnDestroy ()
	{
		onBtnEnableCallBack = null;
		instance = null;
	}

}
