/*
 * A match-simulation screen for league, cup and event fixtures. It is built from a prefab by
 * create, which hands it the fixture, then sets up team names and a round title in Start and
 * drives a MatchSimulator component. Its handle methods are public hooks that update the score and
 * show the continue panel at each break. onContinue moves the match to the second half, to extra
 * time or to close. A coroutine keeps the clock text in step with the simulator, and the chosen
 * speed carries over to later matches through a static field.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using UnityEngine.Events;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class MatchSimulateView : MonoBehaviour
{
    /// <summary>
    /// Button sprites for the three speeds that onAcc cycles through: normalIcon for timeScale 1,
    /// fastIcon for 0.5 and fastestIcon for 0.1.
    /// </summary>
    public Sprite normalIcon;
    public Sprite fastIcon;
    public Sprite fastestIcon;
    private MatchSimulator _simulator;
    public Button goalAttemptBtn;

    private EncounterVO evo;
    private Text _timeTxt;

    private Image _maskBg;

    string minuteMark = "'";

    string extraTimeText = "ET";
    string kickOffText = "0′";

    /// <summary>
    /// Seconds close waits before destroying the view, which is also the delay before the event
    /// result view appears.
    /// </summary>
    float hideDuration = 0.8f;

    /// <summary>
    /// Assigns the fixture before Unity calls Start on the new instance, which reads evo
    /// immediately, so views must be built through this method rather than instantiated directly.
    /// </summary>
    public static MatchSimulateView create(EncounterVO evo)
    {

        GameObject prefab = Resources.Load<GameObject>("ui/league/MatchSimulateView");
        GameObject go = GameObject.Instantiate(prefab);

        MatchSimulateView view = go.GetComponent<MatchSimulateView>();

        view.evo = evo;

        return view;
    }
    // Use this for initialization
    void Start()
    {
        // Survives scene loads, so onSceneLoaded hides or shows the canvas instead of the view
        // being torn down.
        GameObject.DontDestroyOnLoad(gameObject);

        _simulator = GetComponent<MatchSimulator>();

        Transform top = transform.Find("Panel/top");
        LeagueStatusVO vo = CookieForLeague.currentLeagueData;

        int myTeam = evo.myTeam;

        // The opponent is whichever of team1 and team2 is not myTeam.
        var enemyTeam = myTeam == evo.team1 ? evo.team2 : evo.team1;


        top.Find("team1Icon/nameTxt").GetComponent<Text>().text = TeamsConfigProxy.instance.getTeamVOByID(evo.team1).name;
        top.Find("team2Icon/nameTxt").GetComponent<Text>().text = TeamsConfigProxy.instance.getTeamVOByID(evo.team2).name;

        transform.Find("Panel/totalScore").GetComponent<CanvasGroup>().alpha = 0;
        transform.Find("Panel/totalScore").GetComponent<CanvasGroup>().DOFade(1, 0.65f).SetDelay(0.55f);

        _timeTxt = top.Find("timeInfo/timeTxt").GetComponent<Text>();
        // Event and league fixtures hide the aggregate score. Cup fixtures leave it to
        // refreshScoreNow, which shows it only for a second knockout leg.
        if (evo.isEvent)
        {
            top.Find("Text").GetComponent<Text>().text = evo.getName(0);
            transform.Find("Panel/totalScore").gameObject.SetActive(false);
        }
        else if (evo.isLeague)
        {
            top.Find("Text").GetComponent<Text>().text = evo.getName(vo.round);
            transform.Find("Panel/totalScore").gameObject.SetActive(false);
        }
        else
        {
            CupStatusVO cvo = CupSimulator.getCupStatusVO(evo.cupID);
            top.Find("Text").GetComponent<Text>().text = evo.getName(cvo.round);
        }


        // The simulator is started before the clock coroutine so tick reads a running match from
        // its first pass.
        _simulator.startMatch(evo.team1, evo.team2, myTeam, evo);

        StartCoroutine(tick());
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += onSceneLoaded;

        _maskBg = transform.Find("Panel/maskBg").GetComponent<Image>();


        // Keeps the prefab's alpha so the mask can fade in from transparent to that original
        // value.
        float alpha = _maskBg.color.a;

        _maskBg.color = new Color(1, 1, 1, 0);
        _maskBg.DOFade(alpha, 0.7f).SetDelay(0.25f);

        LeagueSession.instance.onItemViewShow += onItemViewShow;
        LeagueSession.instance.onItemViewHide += onItemViewHide;

        // Restores the speed chosen in the previous match; the first match in a session uses the
        // static default of 0.5.
        _simulator.timeScale = _lastTimeScale;
        refreshAccBtn();

        refreshScore(true);
    }

    void onItemViewShow()
    {
        // While the kick scene is active, item views neither pause the match nor hide this canvas.
        if (SceneManager.GetActiveScene().name == "KickScene") return;

        _simulator.paused = true;
        GetComponent<Canvas>().enabled = false;
    }
    void onItemViewHide()
    {
        if (SceneManager.GetActiveScene().name == "KickScene") return;
        _simulator.paused = false;
        GetComponent<Canvas>().enabled = true;
    }

    /// <summary>
    /// The canvas is shown only in LeagueScene and hidden in any other loaded scene.
    /// </summary>
    void onSceneLoaded(UnityEngine.SceneManagement.Scene scene, LoadSceneMode mode)
    {

        if (scene.name == "LeagueScene")
        {
            GetComponentInParent<Canvas>().enabled = true;
        }
        else
        {
            GetComponentInParent<Canvas>().enabled = false;
        }
    }

    /// <summary>
    /// Refreshes the clock every 0.05 seconds until the object is destroyed. In extra time 90 is
    /// added, so currentTime 5 shows "95'". In the second half 45 is added, so 10 shows "55'".
    /// Outside extra time, a currentTime above 45 shows extraTimeText.
    /// </summary>
    IEnumerator tick()
    {
        _timeTxt.text = kickOffText;
        while (true)
        {
            string t = string.Empty;
            if (_simulator.isExtraMatchTime)
            {
                t = (_simulator.currentTime + 90).ToString() + minuteMark;
            }
            else
            {
                if (_simulator.currentTime > 45)
                {
                    t = extraTimeText;
                }
                else
                {
                    if (_simulator.isFirstHalf)
                    {
                        t = _simulator.currentTime.ToString() + minuteMark;
                    }
                    else
                    {
                        t = (_simulator.currentTime + 45).ToString() + minuteMark;
                    }
                }
            }
            _timeTxt.text = t;
            yield return new WaitForSeconds(0.05f);
        }

    }


    /// <summary>
    /// Only events with isWin set trigger a delayed score refresh.
    /// </summary>
    public void handleGoalEvent(MatchEventVO vo)
    {
        if (vo.isWin)
        {
            refreshScore(false);
        }
    }

    void onGoKickScene()
    {


    }

    /// <summary>
    /// The 0.65 second delay in the non-immediate path matches the aggregate panel's fade timing.
    /// Start passes true so the initial 0–0 appears at once.
    /// </summary>
    public void refreshScore(bool now = false)
    {

        if (!now)
        {
            DelayCall.call((x) => refreshScoreNow(), 0.65f);
        }
        else
        {
            refreshScoreNow();

        }



    }



    void refreshScoreNow()
    {


        Transform top = transform.Find("Panel/top");
        top.Find("team1Icon/scoreTxt").GetComponent<Text>().text = _simulator.result.team1Goals.ToString();
        top.Find("team2Icon/scoreTxt").GetComponent<Text>().text = _simulator.result.team2Goals.ToString();


        // In a cup second leg, the aggregate is this match's goals plus the last stored round
        // record. For example, if the first leg was won 2–1 and myTeam is team1, a current 0–1
        // shows 2–2.
        if (evo.isCup)
        {
            CupStatusVO cvo = CupSimulator.getCupStatusVO(evo.cupID);
            if (CupSimulator.isSecondRoundInKnouts(cvo.round, cvo))
            {
                transform.Find("Panel/totalScore").gameObject.SetActive(true);
                SimpleRoundRecords firstLeg = CupSimulator.myTeamStatus(evo.cupID).simpleRoundRecords[CupSimulator.myTeamStatus(evo.cupID).simpleRoundRecords.Count - 1];

                int goalsACC1 = _simulator.result.team1Goals;
                int goalsACC2 = _simulator.result.team2Goals;

                // A mismatched opponent is only logged, and the aggregate is still computed from
                // that record.
                if (firstLeg.opponentTeam != _simulator.enemeyTeam)
                {
                    Debug.LogError("wrrong opponent !");
                }
                // The stored leg is from my team's point of view, so its goals are mapped onto the
                // team1/team2 sides of the current result.
                if (firstLeg.myTeam == _simulator.result.team1)
                {
                    goalsACC1 += firstLeg.myTeamGoals;
                    goalsACC2 += firstLeg.opponentGoals;
                }
                else
                {
                    goalsACC2 += firstLeg.myTeamGoals;
                    goalsACC1 += firstLeg.opponentGoals;
                }
                transform.Find("Panel/totalScore/t1").GetComponent<Text>().text = goalsACC1.ToString();
                transform.Find("Panel/totalScore/t2").GetComponent<Text>().text = goalsACC2.ToString();
            }
            else
            {
                transform.Find("Panel/totalScore").gameObject.SetActive(false);
            }
        }
    }



    /// <summary>
    /// Cycles timeScale 1 → 0.5 → 0.1 → 1. Any other value is left unchanged, but it is still saved
    /// to _lastTimeScale.
    /// </summary>
    public void onAcc()
    {
        Image img = transform.Find("Panel/top/timeInfo/accBtn").GetComponent<Image>();

        if (_simulator.timeScale == 1)
        {
            _simulator.timeScale = 0.5f;


        }
        else if (_simulator.timeScale == 0.5f)
        {
            _simulator.timeScale = 0.1f;

        }
        else if (_simulator.timeScale == 0.1f)
        {
            _simulator.timeScale = 1;
        }

        _lastTimeScale = _simulator.timeScale;
        refreshAccBtn();
    }

    /// <summary>
    /// Static, so the chosen speed outlives this view and is reapplied by the next one in Start.
    /// </summary>
    static float _lastTimeScale = 0.5f;


    /// <summary>
    /// Picks the icon by exact float match. A timeScale that matches none of the three leaves the
    /// sprite as it was.
    /// </summary>
    void refreshAccBtn()
    {
        Image img = transform.Find("Panel/top/timeInfo/accBtn").GetComponent<Image>();
        if (_simulator.timeScale == 0.1f)
        {
            img.sprite = fastestIcon;
        }
        if (_simulator.timeScale == 0.5f)
        {
            img.sprite = fastIcon;
        }
        if (_simulator.timeScale == 1)
        {
            img.sprite = normalIcon;
        }

    }
    /// <summary>
    /// At half time the continue button reads "secondHalf" and highlights are hidden until the
    /// match ends.
    /// </summary>
    public void hanldeFirstHalfEndEvent(MatchEventVO vo)
    {
        transform.Find("Panel/bottom/continue").gameObject.SetActive(true);
        transform.Find("Panel/bottom/continue/continueBtn/Text").GetComponent<Text>().text = LM.getText("secondHalf");

        transform.Find("Panel/bottom/continue/highLightBtn").gameObject.SetActive(false);
    }

    /// <summary>
    /// The continue label depends on needEXMatch, the same check onContinue uses to choose between
    /// extra time and closing.
    /// </summary>
    public void hanldeSecondHalfEndEvent(MatchEventVO vo)
    {
        transform.Find("Panel/bottom/continue").gameObject.SetActive(true);
        transform.Find("Panel/bottom/continue/highLightBtn").gameObject.SetActive(true);

        transform.Find("Panel/bottom/continue/continueBtn").GetComponentInChildren<Animator>().enabled = false;
        if (!_simulator.needEXMatch(evo))
        {
            transform.Find("Panel/bottom/continue/continueBtn/Text").GetComponent<Text>().text = LM.getText("continue");
        }
        else
        {
            transform.Find("Panel/bottom/continue/continueBtn/Text").GetComponent<Text>().text = LM.getText("goET");
        }
    }

    public void hanldeETEndEvent(MatchEventVO vo)
    {
        transform.Find("Panel/bottom/continue").gameObject.SetActive(true);
        transform.Find("Panel/bottom/continue/continueBtn/Text").GetComponent<Text>().text = LM.getText("continue");

        transform.Find("Panel/bottom/continue/highLightBtn").gameObject.SetActive(true);
        transform.Find("Panel/bottom/continue/continueBtn").GetComponentInChildren<Animator>().enabled = false;
    }

    /// <summary>
    /// Ignores presses while the panel is hidden or after close has disabled the raycaster, which
    /// stops close from running twice.
    /// </summary>
    public void onContinue()
    {

        if (!transform.Find("Panel/bottom/continue").gameObject.activeSelf) return;

        if (!GetComponentInParent<GraphicRaycaster>().enabled) return;

        if (_simulator.isFirstHalf)
        {
            transform.Find("Panel/bottom/continue").gameObject.SetActive(false);
            _simulator.startSecondHalf();
        }
        else
        {
            if (_simulator.needEXMatch(evo))
            {

                transform.Find("Panel/bottom/continue").gameObject.SetActive(false);
                _simulator.startExtraMatch();
            }
            else
            {
                close();
            }
        }
    }

    public void onHighLights()
    {

        Debug.Log("highLights: " + MatchSimulator.instance.replays.Count);
        // Nothing opens when no replays were recorded.
        if (MatchSimulator.instance.replays.Count <= 0) return;
        HighLightsView.create(MatchSimulator.instance.replays, _simulator.result);
    }

    /// <summary>
    /// Runs the hide animations, then destroys the view after hideDuration. The follow-up result
    /// screen depends on the fixture type.
    /// </summary>
    void close()
    {
        transform.Find("Panel/totalScore").GetComponent<CanvasGroup>().DOFade(0, 0.5f);

        // Disabling the raycaster blocks further input, and onContinue checks it as a guard.
        GetComponentInParent<GraphicRaycaster>().enabled = false;


        UISlideEffect[] uis = GetComponentsInChildren<UISlideEffect>();
        for (int i = 0; i < uis.Length; i++)
        {
            uis[i].hide(false);
        }


        FBSocreRenderEffect[] slots = GetComponentsInChildren<FBSocreRenderEffect>();

        GetComponentInChildren<ScrollRect>().verticalNormalizedPosition = 1;//回顶部
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i].hide();
        }

        LeagueStatusVO vo = CookieForLeague.currentLeagueData;
        transform.Find("Panel/mask").GetComponent<CanvasGroup>().DOFade(0, 0.65f);

        DelayCall.call((p) =>
        {
            Destroy(gameObject);
        },
        hideDuration);


        if (evo.isEvent)
        {
            DelayCall.call((p) =>
            {
                EventMatchResultView.create(_simulator.result);
            },
            hideDuration);
        }
        else if (evo.isLeague)
        {
            // League results go through the end-of-round handler first. Only once its callback
            // runs is the loading view shown after 0.5s, then swapped for the result view at 1s.
            HandleEndOfLeagueRoundThread.run(_simulator.result, vo.round, () =>
            {
                DelayCall.call((p) =>
                {
                    AsynLoadingView.create();
                },
                    0.5f);
                DelayCall.call((g) =>
                {
                    MyMatchResultView.create(_simulator.result);
                    AsynLoadingView.close();
                }, 1f);
            });
        }
        else
        {
            // For cups the loading view is scheduled before the round handler runs, and the result
            // view follows 1s after its callback.
            DelayCall.call((p) =>
            {
                AsynLoadingView.create();
            }, 0.5f);

            CupStatusVO cvo = CupSimulator.getCupStatusVO(evo.cupID);
            HandleEndOfCupRoundThread.run(_simulator.result, evo.cupID, cvo.round, () =>
            {

                DelayCall.call((g) =>
                {

                    MyMatchResultView.create(_simulator.result);
                    AsynLoadingView.close();
                }, 1f);


            });
        }

        _maskBg.DOFade(0, 0.65f);
    }


    /// <summary>
    /// Removes the handlers added in Start. Because the object persists across scenes, leaving them
    /// attached would call into a destroyed view.
    /// </summary>
    private void OnDestroy()
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= onSceneLoaded;
        LeagueSession.instance.onItemViewShow -= onItemViewShow;
        LeagueSession.instance.onItemViewHide -= onItemViewHide;
    }
}
