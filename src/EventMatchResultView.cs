/*
 * Result screen for an event match. Start shows the win or lose state by comparing the player's
 * team goals. On a win, onClose pays coins and exp, records the result and saves the league.
 * onClose then logs the result, zooms the view out and, after a delay, opens skill assignment if
 * points are free and otherwise the event view.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventMatchResultView : MonoBehaviour {

    public GameObject awardObj;
    public Text resTxt;
    public Text awardTxt;
    public GameObject loseHint;
    public Text expTxt;
    public Color loseColor;
    MatchResult result;
    public static EventMatchResultView create(MatchResult result)
    {
        GameObject obj = Resources.Load<GameObject>("ui/league/EventMatchResultView");
        GameObject uiObj = GameObject.Instantiate(obj);

        EventMatchResultView script = uiObj.GetComponent<EventMatchResultView>();
        script.result = result;

        return script;
    }

    /// <summary>
    /// Any team that is not team1 is treated as team2, and a draw counts as a loss.
    /// </summary>
    bool isWin
    {
        get
        {
            int my = (LeagueSession.instance.evo.myTeam == result.team1) ? result.team1Goals : result.team2Goals;
            int other = (LeagueSession.instance.evo.myTeam == result.team1) ? result.team2Goals : result.team1Goals;
            return my > other;
        }
    }

	void Start () {
        TopMainView.create();
        awardObj.SetActive(isWin);
        resTxt.text = (isWin ? LM.getText("win") : LM.getText("uncomplete"));
        awardTxt.text = LeagueSession.instance.evo.eventVO.awardCoins.ToString();
        expTxt.text = LeagueSession.instance.evo.eventVO.exp.ToString();
        loseHint.gameObject.SetActive(!isWin);
        if (!isWin)
        {
            transform.Find("Panel/res").GetComponent<Image>().color = loseColor;
        }
	}

    public void onClose()
    { 
        bool save = false;
        if (isWin)
        {
            CoinUtil.changeCoin(LeagueSession.instance.evo.eventVO.awardCoins);
            // The result is recorded before the save below, so it is included in it.
            saveEventResult();
            LeagueSession.instance.onCoinChange();
            save = true;
            ExpUtil.addExp(LeagueSession.instance.evo.eventVO.exp);
            LeagueSession.instance.onExpChange();
        }
      // A negative gem count is logged as 0.
      int usedGems = Mathf.Max(0,result.usedGems);

        if (save)
        {
            CookieForLeague.saveCurrentLeague(true);
        }

        AM.instance.logEvent("event_result", isWin ? "win" : "lose",usedGems.ToString());

        GetComponentInChildren<UIZoomEffect>().hide(true);
        DelayCall.call((p) => {

            if (!CookieForLeague.currentLeagueData.retired && StatisticsUtil.enableSkills > 0 && !StatisticsUtil.isSKillFull)
            {
                AssignSkillView.create().backToEventView = true;
            }
            else 
            {
                EventView.create();
            }

        }, 1);
        LeagueSession.instance.slidingUI();
    }

    /// <summary>
    /// First removes finished records whose ids are gone from the current config, then adds this
    /// match. The same id is not checked for and can be added twice.
    /// </summary>
    void saveEventResult()
    {
        var needRemoveList = new System.Collections.Generic.List<EventMatchResultVO>();
        CookieForLeague.currentLeagueData.finishedEvents.ForEach((p) => {

            if (EventConfProxy.instance.getEventVO(p.id) == null)
            {
                needRemoveList.Add(p);

            }
  
        });
        needRemoveList.ForEach((p) => {
            CookieForLeague.currentLeagueData.finishedEvents.Remove(p);
        });
        EventMatchResultVO vo = new EventMatchResultVO();
        vo.id = LeagueSession.instance.evo.eventVO.id;
        vo.team1Goals = result.team1Goals;
        vo.team2Goals = result.team2Goals;
        vo.myTeam = LeagueSession.instance.evo.myTeam;

        CookieForLeague.currentLeagueData.finishedEvents.Add(vo);

    }





}
