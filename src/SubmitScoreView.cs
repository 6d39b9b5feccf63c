using UnityEngine;
using System;
using UnityEngine.UI;


/// <summary>
/// Shows career goals, assists and market value, and submits them to Play Games leaderboards before
/// showing them.
/// </summary>
public class SubmitScoreView : MonoBehaviour
{
    public Text goalTxt;
    public Text assistTxt;
    public Text valueTxt;

    private bool _destroyed = false;

    public static SubmitScoreView create()
    {
        GameObject prefab = Resources.Load<GameObject>("ui/league/SubmitScoreView");
        GameObject go = GameObject.Instantiate(prefab);
        SubmitScoreView comp = go.GetComponent<SubmitScoreView>();

        return comp;
    }

    void Start()
    {
        this.loading = false;
        TotalLeagueRecordInfo recordVO = StatisticsUtil.getTotalRecordInfo();
        goalTxt.text = recordVO.goals.ToString();
        assistTxt.text = recordVO.assists.ToString();
        string valueTxtStr = string.Format("{0:N0}", StatisticsUtil.getMarketValue());
        valueTxt.text = "€" + valueTxtStr;
    }

    private bool checkISGPlayServiceReady()
    {
        if (GPlayService.instance == null) { Debug.LogWarning("Google play service is not exists"); return false; }
        // When not connected, the connect alert opens and a success handler is attached; removing
        // it first keeps it from being added twice.
        if (!GPlayService.instance.isReady)
        {
            ConnectGPlayAlert.create();
            GPlayService.instance.OnConnectSuccessHandler -= this.OnGPlayConnected;
            GPlayService.instance.OnConnectSuccessHandler += this.OnGPlayConnected;
            return false;
        }

        return true;
    }

    private void OnGPlayConnected()
    {
        GPlayService.instance.OnConnectSuccessHandler -= this.OnGPlayConnected;
        GameHint.create(LM.getText("connectGPSuccess"), Color.green);
    }

    private void submitGoals(Action<bool> callBack)
    {
        SoundManager.playSound(SoundManager.instance.btnClickSound);

        TotalLeagueRecordInfo recordVO = StatisticsUtil.getTotalRecordInfo();
        GPlayService.instance.SubmitScore("LEADERBOARD_GOALS_ID", recordVO.goals, (success) =>
        {
            if (callBack != null) { callBack(success); }
        });

    }

    public void showGoals()
    {
        if (!this.checkISGPlayServiceReady()) { return; }

        SoundManager.playSound(SoundManager.instance.btnClickSound);

        // The loading panel stays until submission calls back, whether it succeeded or not.
        this.loading = true;
        submitGoals((p) =>
        {
            // The submit callback can arrive after this view is destroyed.
            if (_destroyed) { return; }

            GPlayService.instance.ShowLeaderBoard("LEADERBOARD_GOALS_ID");
            this.loading = false;
        });

    }

    private void submitAssits(Action<bool> callBack)
    {
        SoundManager.playSound(SoundManager.instance.btnClickSound);

        TotalLeagueRecordInfo recordVO = StatisticsUtil.getTotalRecordInfo();
        GPlayService.instance.SubmitScore("LEADERBOARD_ASSISTS_ID", recordVO.assists, (success) =>
        {
            if (callBack != null) { callBack(success); }
        });
    }

    public void showAssists()
    {
        if (!this.checkISGPlayServiceReady()) { return; }

        SoundManager.playSound(SoundManager.instance.btnClickSound);

        this.loading = true;
        submitAssits((p) =>
        {
            if (_destroyed) { return; }

            GPlayService.instance.ShowLeaderBoard("LEADERBOARD_ASSISTS_ID");
            this.loading = false;
        });
    }

    private void submitValue(Action<bool> callBack)
    {
        SoundManager.playSound(SoundManager.instance.btnClickSound);

        int value = StatisticsUtil.getMarketValue();
        GPlayService.instance.SubmitScore("LEADERBOARD_VALUE_ID", value, (success) =>
        {
            if (callBack != null) { callBack(success); }
        });
    }

    public void showValue()
    {
        if (!this.checkISGPlayServiceReady()) { return; }

        SoundManager.playSound(SoundManager.instance.btnClickSound);

        this.loading = true;
        submitValue((p) =>
        {
            if (_destroyed) { return; }

            GPlayService.instance.ShowLeaderBoard("LEADERBOARD_VALUE_ID");
            this.loading = false;
        });
    }

    public void showAchievements()
    {
        if (!this.checkISGPlayServiceReady()) { return; }

        SoundManager.playSound(SoundManager.instance.btnClickSound);

        AchievementUtil.show();
    }

    /// <summary>
    /// Only a setter, toggling the loading panel.
    /// </summary>
    private bool loading
    {
        set
        {
            transform.Find("Panel/loading").gameObject.SetActive(value);
        }
    }

    public void close()
    {
        Destroy(this.gameObject);
        SoundManager.playSound(SoundManager.instance.btnClickSound);
    }

    void OnDestroy()
    {
        // Removes the connect handler in case the view is closed before connecting.
        if (GPlayService.instance != null)
            GPlayService.instance.OnConnectSuccessHandler -= this.OnGPlayConnected;
        _destroyed = true;
    }


}
