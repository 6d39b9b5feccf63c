using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Start menu with new, continue and load buttons for a career.
/// </summary>
public class StartPageView : MonoBehaviour
{
    public Button newBtn;
    public Button continueBtn;
    public Button loadBtn;

    public static StartPageView instance;

    private bool hiding = false;
    private bool _haveAlert = false;

    void Start()
    {
        Application.runInBackground = false;
        Application.targetFrameRate = GameConfig.FRAME_RATE;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        instance = this;

        // The start menu always sets challenge mode.
        GameSession.mode = GameMode.CHALLANGE;

        SoundManager.playSound(SoundManager.instance.slide);
        QuickSimulateMatchUtil.initRandom();

        transform.Find("Panel/verTxt").GetComponent<Text>().text = "v 1.1.5";

        refreshView();

        if(!Cookie.gameFirstStart) {
            AM.instance.logEvent("game_first_start");
            Cookie.gameFirstStart = true;
        }
    }


    private void refreshView()
    {
        // With no last used league, continue and load are disabled.
        if (string.IsNullOrEmpty(CookieForLeague.lastUsedLeagueName))
        {
            continueBtn.interactable = false;
            loadBtn.GetComponent<Button>().interactable = false;

            //No exisit file 
            continueBtn.transform.Find("Text").gameObject.SetActive(true);
            continueBtn.transform.Find("Panel").gameObject.SetActive(false);

        }
        else
        {
            // Continue stays disabled unless the save is found and its team is in the team config.
            continueBtn.interactable = false;
            LeagueStatusVO currentLeagueVO = CookieForLeague.getLeagueData(CookieForLeague.lastUsedLeagueName);
            if (currentLeagueVO != null)
            {
                TeamVO teamVO = TeamsConfigProxy.instance.getTeamVOByID(currentLeagueVO.myTeam);

                // A save whose team is not in the team config is shown like no save.
                if (teamVO != null)
                {
                    continueBtn.interactable = true;
                    //then located playyer game
                    continueBtn.transform.Find("Text").gameObject.SetActive(false);
                    continueBtn.transform.Find("Panel").gameObject.SetActive(true);
                    continueBtn.transform.Find("Panel/infoTxt").GetComponent<Text>().text = currentLeagueVO.myPlayerName + "  "
                        + LM.getText("roundAndSeasonInfo", currentLeagueVO.season, currentLeagueVO.round);
                }
                else
                {
                    //No exisit file 
                    continueBtn.transform.Find("Text").gameObject.SetActive(true);
                    continueBtn.transform.Find("Panel").gameObject.SetActive(false);
                }
            }
        }
    }

    public static StartPageView create()
    {
        GameObject item = Resources.Load<GameObject>("ui/StartPageView");
        GameObject go = GameObject.Instantiate(item);
        return go.GetComponent<StartPageView>();
    }


    //for dev code
    public void clearCache()
    {
        PlayerPrefs.DeleteAll();
        GPlayService.instance.ClearAchivements();
    }

    public void showAD()
    {
        ADManager.instance.showFullAD();
    }

    public void onNew()
    {
        // hiding blocks a second button press while the page fades out.
        if (hiding) { return; }

        // Current league data is cleared before a new career starts.
        CookieForLeague.clearCurrentLeagueData();

        // The one second delay lets the tiles and buttons animate away first.
        DelayCall.call(p =>
        {
            new StartChallengeCommand().excute(1);
            Destroy(this.gameObject);
        }, 1);

        hide();
    }

    public void onLoad()
    {
        if (hiding) { return; }
        DelayCall.call(p =>
        {
            ChooseDataSlotView.create(true);
            Destroy(this.gameObject);
        }, 1);

        hide();
    }

    public void onContinue()
    {
        if (hiding) { return; }

        if (string.IsNullOrEmpty(CookieForLeague.lastUsedLeagueName)) { return; }

        DelayCall.call(p =>
        {
            CookieForLeague.setCurrentLeauge(CookieForLeague.lastUsedLeagueName);
            SceneManager.LoadScene("LeagueScene");
            Destroy(this.gameObject);
        }, 1);

        hide();
    }

    private void hide()
    {
        // Turning off the raycaster stops all clicks on the page during the hide.
        GetComponent<GraphicRaycaster>().enabled = false;
        GetComponent<StartPageTweenEffect>().hide();
        hiding = true;
    }

    void OnDestroy()
    {
        instance = null;
    }

    void Update()
    {
        // Back key asks before quitting, except on iPhone; _haveAlert keeps only one alert open.
        if (!_haveAlert && Input.GetKeyDown(KeyCode.Escape) && Application.platform != RuntimePlatform.IPhonePlayer)
        {
            _haveAlert = true;
            Alert.create(LM.getText("quitGameAlert"), () =>
            {
                Application.Quit();
            }, () =>
            {
                _haveAlert = false;
            });
        }
    }


}
