/*
 * Shows the player's reward screen after a league match. Start reads the match result and the
 * current contract, fills each reward row with a counting tween, and adds up coins and experience
 * together with their boosts. It then enables the close button after one second. Each row setter
 * tweens its label from the number already shown to the target value, then either hides the row or
 * plays its highlight effect. An optional rewarded ad adds a fixed coin bonus and recounts the
 * total. onOk commits the totals to the player's coins and experience, saves the league and opens
 * the all-results view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public partial class MyMatchResultView : MonoBehaviour {
    private MatchResult result;
    /// <summary>
    /// Loads the prefab from Resources and instantiates it. Awake runs during Instantiate and sets
    /// instance, and result is assigned here before Start reads it.
    /// </summary>
    public static MyMatchResultView create(MatchResult result) {
        GameObject prefab = Resources.Load<GameObject>("ui/league/MyMatchResultView");
        GameObject go = Instantiate(prefab);
        MyMatchResultView view = go.GetComponent<MyMatchResultView>();
        view.result = result;
        return view;
    }
    float time = 1f;
    private Button adBtn;
    private Button closeBtn;
    int renderIndex;
    float maxDelay;
    /// <summary>
    /// Static, so it outlives a single view; onAdComplete stores the league's totalWeeks here.
    /// </summary>
    static int _watchAdRound = -2;
    /// <summary>
    /// Coin bonus for watching the ad. Start also reuses this amount as the win bonus granted
    /// through ShoesBuff.
    /// </summary>
    const int watchAdAwardCoins = 100;
    void Start() {

        LeagueStatusVO lvo = CookieForLeague.currentLeagueData;
        // Goal coins are the contract's per-goal award times the goals scored; the experience
        // comes from getExpByGoal.
        setGoal(lvo.myContract.goalAward * result.playerGoals, getExpByGoal(result.playerGoals));
        setAssit(lvo.myContract.assitAward * result.playerAssist, getExpByAssit(result.playerAssist));
        setSalary(lvo.myContract.salary);
        // The win row only earns coins when the team won and ShoesBuff.addCoinWhenWin is set;
        // otherwise setWin(0) hides the row.
        if (result.isWin(lvo.myTeam) && ShoesBuff.addCoinWhenWin) {
            int addCoins = watchAdAwardCoins;
            setWin(addCoins);
            _totalCoin += addCoins;
        } else {
            setWin(0);
        }
        int bullEyeAwardCoins = 200;
        setBullEye(result.hitBullEye, bullEyeAwardCoins);
        if (result.hitBullEye) _totalCoin += bullEyeAwardCoins;
        setMatchExp(getExpByMatch());
        setPass(getExpByPass(result.passSucess));
        setDribble(getExpByDribble(result.dribbleSucess));
        setMan(result.isManOfMatch);
        // Adds salary plus the goal and assist awards on top of any win and bull's-eye coins
        // already in _totalCoin, which starts at 0.
        _totalCoin += lvo.myContract.salary + lvo.myContract.goalAward * result.playerGoals + lvo.myContract.assitAward * result.playerAssist;
        // Man-of-the-match experience is left out here and added on the next line only when it
        // applies.
        _totalExp = getExpByMatch() + getExpByPass(result.passSucess) + getExpByDribble(result.dribbleSucess) + getExpByGoal(result.playerGoals) + getExpByAssit(result.playerAssist);
        if (result.isManOfMatch) _totalExp += getExpByMan();

        // _extraExp must be set before setTotalExp runs, because that method reads this field to
        // colour the experience bonus badge. Example: _totalExp 40 with expBoost 0.5 gives 20
        // extra.
        _extraExp = Mathf.RoundToInt(_totalExp * LeagueSession.instance.expBoost.expBoost);
        // The coin boost is not a multiplier. It is a flat salary addition plus per-goal and
        // per-assist additions, so with 2 goals only the goal part is doubled.
        _extraCoin = LeagueSession.instance.coinBoost.addSalary + LeagueSession.instance.coinBoost.addGoalAward * result.playerGoals + LeagueSession.instance.coinBoost.addAssistAward * result.playerAssist;

        setTotalExp(_totalExp, _extraExp);
        setTotalCoins(_totalCoin, _extraCoin);

        this.closeBtn = this.transform.Find("Panel/bottom/closeBtn").GetComponent<Button>();
        // Close stays disabled until showBtns enables it one second later.
        this.closeBtn.interactable = false;
        adBtn = transform.Find("Panel/total/coin/adBtn").GetComponent<Button>();
        adBtn.gameObject.SetActive(false);
        CanvasGroup panelGroup = transform.Find("Panel/total/expBar/energy").GetComponent<CanvasGroup>();
        // The free-energy badge starts invisible; setTotalExp fades it in when haveFreeEnergy is
        // true.
        panelGroup.alpha = 0;
        StartCoroutine(showBtns());
    }

    /// <summary>
    /// Waits one second, then enables close and shows the ad button only when needShowAD is true.
    /// </summary>
    IEnumerator showBtns() {
        yield return new WaitForSeconds(1f);
        this.closeBtn.interactable = true;
        if (needShowAD) {
            adBtn.gameObject.SetActive(true);
        }
    }

    private void setSalary(int coin) {
        float delay = 0f;
        Text txt = transform.Find("Panel/content/salary/coin/Text").GetComponent<Text>();
        int v = 0;
        // The tween starts from the number the label currently shows. If the text does not parse,
        // v stays 0 and counting starts from zero.
        int.TryParse(txt.text, out v);
        DOTween.To(() => v, (p) => {
            v = p;
            txt.text = v.ToString();
        }, coin, time).SetDelay(delay);
        playRenderEffect(transform.Find("Panel/content/salary"));
    }
    private void setWin(int coin) {
        float delay = 0f;
        Text txt = transform.Find("Panel/content/win/coin/Text").GetComponent<Text>();
        int v = 0;
        int.TryParse(txt.text, out v);
        DOTween.To(() => v, (p) => {
            v = p;
            txt.text = v.ToString();
        }, coin, time).SetDelay(delay);
        // A zero win bonus hides the whole row instead of showing 0.
        if (coin > 0) {
            playRenderEffect(transform.Find("Panel/content/win"));
        } else {
            transform.Find("Panel/content/win").gameObject.SetActive(false);
        }
    }


    private void setMatchExp(int exp) {
        float delay = 0f;
        Text txt2 = transform.Find("Panel/content/match/exp/Text").GetComponent<Text>();
        int v2 = 0;
        int.TryParse(txt2.text, out v2);
        DOTween.To(() => v2, (p) => {
            v2 = p;
            txt2.text = v2.ToString();
        }, exp, time).SetDelay(delay);
        playRenderEffect(transform.Find("Panel/content/match"));
    }
    private void setGoal(int coin, int exp) {
        float delay = 0f;
        Text txt = transform.Find("Panel/content/goal/coin/Text").GetComponent<Text>();
        int v = 0;
        int.TryParse(txt.text, out v);
        DOTween.To(() => v, (p) => {
            v = p;
            txt.text = v.ToString();
        }, coin, time).SetDelay(delay);
        Text txt2 = transform.Find("Panel/content/goal/exp/Text").GetComponent<Text>();
        int v2 = 0;
        int.TryParse(txt2.text, out v2);
        DOTween.To(() => v2, (p) => {
            v2 = p;
            txt2.text = v2.ToString();
        }, exp, time).SetDelay(delay);
        // The description shows the localized label and the count, for example the goal text
        // followed by " x 2".
        transform.Find("Panel/content/goal/descTxt").GetComponent<Text>().text = LM.getText("goal") + " x " + result.playerGoals;
        // Visibility follows the coin amount, so a zero per-goal award hides the row even when
        // goals were scored.
        if (coin == 0) {
            transform.Find("Panel/content/goal").gameObject.SetActive(false);
        } else {
            playRenderEffect(transform.Find("Panel/content/goal"));
        }
    }

    private void setAssit(int coin, int exp) {
        float delay = 0f;
        Text txt = transform.Find("Panel/content/assist/coin/Text").GetComponent<Text>();
        int v = 0;
        int.TryParse(txt.text, out v);
        DOTween.To(() => v, (p) => {
            v = p;
            txt.text = v.ToString();
        }, coin, time).SetDelay(delay);
        Text txt2 = transform.Find("Panel/content/assist/exp/Text").GetComponent<Text>();
        int v2 = 0;
        int.TryParse(txt2.text, out v2);
        DOTween.To(() => v2, (p) => {
            v2 = p;
            txt2.text = v2.ToString();
        }, exp, time).SetDelay(delay);
        transform.Find("Panel/content/assist/descTxt").GetComponent<Text>().text = LM.getText("assist") + " x " + result.playerAssist;
        // As with goals, a zero assist award hides the row whatever the experience value.
        if (coin == 0) {
            transform.Find("Panel/content/assist").gameObject.SetActive(false);
        } else {
            playRenderEffect(transform.Find("Panel/content/assist"));
        }
    }

    private void setDribble(int exp) {
        float delay = 0f;
        Text txt2 = transform.Find("Panel/content/dribble/exp/Text").GetComponent<Text>();
        int v2 = 0;
        int.TryParse(txt2.text, out v2);
        DOTween.To(() => v2, (p) => {
            v2 = p;
            txt2.text = v2.ToString();
        }, exp, time).SetDelay(delay);
        transform.Find("Panel/content/dribble/descTxt").GetComponent<Text>().text = LM.getText("dribble") + " x " + result.dribbleSucess;
        // Experience is zero only with no successful dribbles, because the ratio is at least 1 and
        // the value is rounded up.
        if (exp == 0) {
            transform.Find("Panel/content/dribble").gameObject.SetActive(false);
        } else {
            playRenderEffect(transform.Find("Panel/content/dribble"));
        }
    }
    private void setPass(int exp) {
        float delay = 0f;
        Text txt2 = transform.Find("Panel/content/pass/exp/Text").GetComponent<Text>();
        int v2 = 0;
        int.TryParse(txt2.text, out v2);
        DOTween.To(() => v2, (p) => {
            v2 = p;
            txt2.text = v2.ToString();
        }, exp, time).SetDelay(delay);
        transform.Find("Panel/content/pass/descTxt").GetComponent<Text>().text = LM.getText("pass") + " x " + result.passSucess;
        if (exp == 0) {
            transform.Find("Panel/content/pass").gameObject.SetActive(false);
        } else {
            playRenderEffect(transform.Find("Panel/content/pass"));
        }
    }

    int _totalCoin;
    int _totalExp;
    int _extraExp;
    int _extraCoin;
    private void setTotalCoins(int coin, int extraCoin,bool needDelay=true) {
        // With needDelay the totals wait for the rows: renderIndex 4 gives 4 * 0.3 + 1 = 2.2
        // seconds.
        float delay = needDelay ? renderIndex * 0.3f+1f : 0f;
        Text txt2 = transform.Find("Panel/total/coin/Text").GetComponent<Text>();
        int v2 = 0;
        // Because counting starts from the shown total, the second call after the ad counts up
        // from the old total to the new one.
        int.TryParse(txt2.text, out v2);
        var T=DOTween.To(() => v2, (p) => {
            v2 = p;
            txt2.text = v2.ToString();
        }, coin, time).SetDelay(delay);
        int i = 0;
        // During the first 40% of the tween, every fourth update plays a quiet woong with rising
        // pitch. Updates 0, 4 and 8 play at pitch 1.0001, 1.0005 and 1.0009.
        T.OnUpdate(() => {
            if (T != null && T.ElapsedPercentage() < 0.4f) {
                if (i++ % 4 == 0) {
                    SoundManager.playSound(SoundManager.instance.woong, 0f, 0.8f, 1f + 0.0001f * i);
                }
            }
        });
        // Only the undelayed call from onAdComplete reaches this, and it plays one full-volume
        // woong.
        if (delay == 0) {
            SoundManager.playSound(SoundManager.instance.woong, 0f, 1f, 1);
        }
        Text txt3 = transform.Find("Panel/total/coin/extra/extraTxt").GetComponent<Text>();
        int v3 = 0;
        int.TryParse(txt3.text, out v3);
        DOTween.To(() => v3, (p) => {
            v3 = p;
            txt3.text = v3.ToString();
        }, extraCoin, time).SetDelay(delay);
        // The bonus badge and its text turn grey when there are no extra coins, and white with
        // black text otherwise.
        if (extraCoin <= 0) {
            transform.Find("Panel/total/coin/extra").GetComponent<Image>().color = Color.gray;
            transform.Find("Panel/total/coin/extra/extraTxt").GetComponent<Text>().color = Color.gray;
        } else {
            transform.Find("Panel/total/coin/extra").GetComponent<Image>().color = Color.white;
            transform.Find("Panel/total/coin/extra/extraTxt").GetComponent<Text>().color = Color.black;
        }
    }
    private void playDongSound() {
        // Pitch rises by 0.02 per renderIndex, so renderIndex 5 plays at 1.1.
        float pitch = 1 + renderIndex * 0.02f;
        SoundManager.playSound(SoundManager.instance.dong, 0f, 1f, pitch);
    }
    private void setTotalExp(int exp, int exp2) {
        float delay = 0f;
        Text txt2 = transform.Find("Panel/total/expBar/Text").GetComponent<Text>();
        int v2 = 0;
        int.TryParse(txt2.text, out v2);
        DOTween.To(() => v2, (p) => {
            v2 = p;
            txt2.text = v2.ToString();
        }, exp, time).SetDelay(renderIndex * 0.3f+1f);
        Text txt3 = transform.Find("Panel/total/expBar/extra/extraTxt").GetComponent<Text>();
        int v3 = 0;
        int.TryParse(txt3.text, out v3);
        DOTween.To(() => v3, (p) => {
            v3 = p;
            txt3.text = v3.ToString();
        }, exp2, time).SetDelay(renderIndex * 0.3f+1f);
        // Colours the badge from the _extraExp field, which Start sets before calling this method.
        if (_extraExp <= 0) {
            transform.Find("Panel/total/expBar/extra").GetComponent<Image>().color = Color.gray;
            transform.Find("Panel/total/expBar/extra/extraTxt").GetComponent<Text>().color = Color.gray;
        } else {
            transform.Find("Panel/total/expBar/extra").GetComponent<Image>().color = Color.white;
            transform.Find("Panel/total/expBar/extra/extraTxt").GetComponent<Text>().color = Color.black;
        }
        // Fades the energy badge from the alpha of 0 set in Start to fully visible over half a
        // second.
        if (haveFreeEnergy()) {
            transform.Find("Panel/total/expBar/energy").GetComponent<CanvasGroup>().DOFade(1f, 0.5f);
        }
    }

    private void setBullEye(bool value, int coins) {
        // The bull's-eye coins are written directly, without a counting tween.
        if (value) {
            playRenderEffect(transform.Find("Panel/content/bullEye"));
            transform.Find("Panel/content/bullEye/coin/Text").GetComponent<Text>().text = coins.ToString();
        } else {
            transform.Find("Panel/content/bullEye").gameObject.SetActive(false);

        }
    }
    private void setMan(bool value) {

        if (value) {
            int exp = getExpByMan();
            float delay = 0f;
            Text txt2 = transform.Find("Panel/content/man/exp/Text").GetComponent<Text>();
            int v2 = 0;
            int.TryParse(txt2.text, out v2);
            DOTween.To(() => v2, (p) => {
                v2 = p;
                txt2.text = v2.ToString();
            }, exp, time).SetDelay(delay);
            playRenderEffect(transform.Find("Panel/content/man"));
        } else {
            transform.Find("Panel/content/man").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Every experience value is a base amount times getExpRatio, rounded up. Example: at ratio 1.5
    /// a match gives ceil(4.5) = 5 and 3 goals give ceil(45) = 45.
    /// </summary>
    public int getExpByMatch() {
        return Mathf.CeilToInt(3 * getExpRatio());
    }
    public int getExpByGoal(int v) {
        return Mathf.CeilToInt(10 * getExpRatio() * v);
    }
    public int getExpByAssit(int v) {
        return Mathf.CeilToInt(4 * getExpRatio() * v);
    }
    public int getExpByPass(int v) {
        return Mathf.CeilToInt(2 * getExpRatio() * v);
    }
    public int getExpByDribble(int v) {
        return Mathf.CeilToInt(2 * getExpRatio() * v);
    }
    public int getExpByMan() {
        return Mathf.CeilToInt(3 * getExpRatio());
    }

    /// <summary>
    /// Maps the current league's difficulty to a multiplier: 1 or below gives 1, 2 gives 1.5, and 3
    /// or above gives 2.
    /// </summary>
    private float getExpRatio() {
        int d = LeagueConfProxy.instance.getLeagueVOByIndex(CookieForLeague.currentLeagueData.myLeagueIndex).difficulty;
        if (d <= 1) return 1f;
        else if (d == 2) return 1.5f;
        else if (d >= 3) return 2f;
        return 1f;
    }

    public void watchAD() {
        // Blocks a second reward once an ad has paid out.
        if (_adShown) return;
        bool canPlay = ShowAwardADCommand.haveRewardAds;
        if (!canPlay) {
            // When no rewarded ad is available, an alert is shown and the button stays visible.
            Alert.create(LM.getText("noAdsForNow"));
            return;
        }
        AM.instance.logEvent("matchAdsClick");
        SoundManager.playSound(SoundManager.instance.btnClickSound, 0f, 1f, 1f);
        // onAdComplete receives the reward. The button is hidden right away so the ad cannot be
        // started twice while it plays.
        new ShowAwardADCommand().excute(onAdComplete, 0f);
        adBtn.gameObject.SetActive(false);
    }
    bool _adShown;
    bool _destroyed;
    void onAdComplete() {
        // The ad callback can arrive after the view is gone; OnDestroy sets _destroyed so a late
        // callback changes nothing.
        if (_destroyed) return;
        _totalCoin += watchAdAwardCoins;
        // needDelay false recounts the total at once from the displayed value to the value that
        // includes the ad bonus.
        setTotalCoins(_totalCoin, _extraCoin, false);
        _adShown = true;
        AM.instance.logEvent("matchAdsFinish");
        LeagueSession.instance.showAwardAD = true;
        _watchAdRound = CookieForLeague.currentLeagueData.totalWeeks;

    }

    void OnDestry() {
        _destroyed = true;
    }
    public void onOk() {
        // Returns without committing anything while SaveLeagueThread.instance exists.
        if (SaveLeagueThread.instance != null) return;
        if (haveFreeEnergy()) {
            EnergyControler.instance.addEnergy(1, false);
        }
        // Commits base plus boosted amounts; _totalCoin already includes the ad bonus if the ad
        // was watched.
        CoinUtil.changeCoin(_totalCoin + _extraCoin, false);
        ExpUtil.addExp(_totalExp + _extraExp, false);
        // usedGems is reset before the league is saved.
        result.usedGems = 0;
        new UpdateUsingItemCommand().excute(false);
        CookieForLeague.saveCurrentLeague(true);
        // Opens the all-results view 0.8 seconds later, while the zoom effect hides this view.
        DelayCall.call((p) => {
            AllMatchResultView.create();
        }, 0.8f);
        transform.GetComponentInChildren<UIZoomEffect>().hide();
        LeagueSession.instance.onExpChange();
        LeagueSession.instance.onCoinChange();
        LeagueSession.instance.onGemChange();


        if (result.playerGoals > 0) AchievementUtil.increase("ACHIEVEMENT_GOALS_ID", result.playerGoals);
        if (result.playerAssist > 0) AchievementUtil.increase("ACHIEVEMENT_ASSISTS_ID", result.playerAssist);
        // The star-man achievement needs this match to be a man-of-the-match and the league
        // history to count at least 10 star-man awards.
        if (result.isManOfMatch && new HistoryParser(MakeHistroyVOUtil.make(CookieForLeague.currentLeagueData)).starManNum >= 10) AchievementUtil.unlock("ACHIEVEMENT_STAR_MAN_ID");
        SoundManager.playSound(SoundManager.instance.btnClickSound, 0f, 1f, 1);

    }

    /// <summary>
    /// Returns true when any active boost's free-energy cycle ends on the coming round. Example:
    /// with freeEnergyRound 3 and 2 used rounds, (2 + 1) % 3 == 0 gives true; with 3 used rounds it
    /// gives false.
    /// </summary>
    private bool haveFreeEnergy() {
        LeagueStatusVO lvo = CookieForLeague.currentLeagueData;
        for (int i = 0; i < lvo.usingItems.Count; i++) {
            BoughtItemVO item = lvo.usingItems[i];
            if (item.item is BoostVO) {
                int f = (item.item as BoostVO).freeEnergyRound;
                if (f > 0 && (item.totalUsedRounds + 1) % f == 0 && item.totalUsedRounds + 1 > 0) {
                    return true;
                }
            }
        }
        return false;
    }


    void Awake() {
        instance = this;
    }

    /// <summary>
    /// Clears the static instance so it does not point at a destroyed view.
    /// </summary>
    void OnDestroy() {
        _destroyed = true;
        instance = null;
    }

    public static MyMatchResultView instance;

    public void onClickExpBoost() {
        GameHint.create(LM.getText("needExpBoost"), Color.white);
    }


    public void onClickCoinBoost() {
        GameHint.create(LM.getText("needCoinBoost"), Color.white);

    }
}
