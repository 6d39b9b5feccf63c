using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Skill screen showing five skill bars, each with an item bonus bar and an icon for the equipped
/// shoes that boost that skill.
/// </summary>
public class SkillView : MonoBehaviour
{
    private bool backToMoreView;
    private bool valueChanged = false;
    private bool _destroyed = false;
    private bool _isFirstRefresh = true;

    /// <summary>
    /// When backToMoreView is true, closing returns to MoreView and the bottom bar is shown;
    /// otherwise closing loads LeagueScene.
    /// </summary>
    public static SkillView create(bool backToMoreView)
    {
        GameObject prefab = Resources.Load<GameObject>("ui/league/SKillView");
        GameObject go = Object.Instantiate(prefab);
        SkillView comp = go.GetComponent<SkillView>();
        comp.backToMoreView = backToMoreView;
        return comp;
    }

    void Start()
    {
        // Opened outside MoreView, the top bar is removed so it does not sit over this screen.
        if (!this.backToMoreView && TopMainView.instance != null)
        {
            Destroy(TopMainView.instance.gameObject);
        }

        refreshView();
        // Subscriptions are removed in OnDestroy so a destroyed view is never refreshed.
        LeagueSession.instance.onItemViewShow += onItemViewShow;
        LeagueSession.instance.onItemViewHide += onItemViewHide;
    }


    private void refreshView()
    {
        transform.Find("bottom").gameObject.SetActive(this.backToMoreView);

        LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
        int enableSkillPoints = StatisticsUtil.enableSkills;

        // The title shows total and max both divided by 5, e.g. total 137 shows as 27 (137/5 =
        // 27.4, rounded).
        transform.Find("Panel/title/nameTxt").GetComponent<Text>().text = LM.getText("skill").ToUpper() + " " + Mathf.RoundToInt(statusVO.skill.total / 5f
        ) + "/" + GameConfig.MAX_SKILL_POINTS / 5;

        Transform _itemContainer = transform.Find("Panel/ItemBuffUI");
        bool havePower = false;
        bool haveSpin = false;
        bool haveDrop = false;
        bool haveVolly = false;
        bool haveDribble = false;

        // A skill counts as boosted if any item in use is shoes with that flag; items that are not
        // ShoesVO are ignored.
        CookieForLeague.currentLeagueData.usingItems.ForEach(p =>
        {
            ShoesVO shoesVO = ItemConfProxy.instance.getItemVOByID(p.itemID) as ShoesVO;
            if (shoesVO != null && shoesVO.power) { havePower = true; }
            if (shoesVO != null && shoesVO.spin) { haveSpin = true; }
            if (shoesVO != null && shoesVO.drop) { haveDrop = true; }
            if (shoesVO != null && shoesVO.volly) { haveVolly = true; }
            if (shoesVO != null && shoesVO.dribble) { haveDribble = true; }
        }
        );

        // Reset here so the sound below only plays when this refresh actually moves a bar.
        valueChanged = false;

        // The delay lets the panel animate in first, longer on the first show than on later
        // refreshes; the view may be destroyed before it fires.
        DelayCall.call(p =>
        {
            if (_destroyed) { return; }
            // Children 0 to 4 of ItemBuffUI must stay in the order power, spin, drop, volly,
            // dribble.
            tweenToValue(_itemContainer.GetChild(0).Find("Slider2").GetComponentInChildren<Slider>(), havePower ? 100 : 0);
            tweenToValue(_itemContainer.GetChild(1).Find("Slider2").GetComponentInChildren<Slider>(), haveSpin ? 100 : 0);
            tweenToValue(_itemContainer.GetChild(2).Find("Slider2").GetComponentInChildren<Slider>(), haveDrop ? 100 : 0);
            tweenToValue(_itemContainer.GetChild(3).Find("Slider2").GetComponentInChildren<Slider>(), haveVolly ? 100 : 0);
            tweenToValue(_itemContainer.GetChild(4).Find("Slider2").GetComponentInChildren<Slider>(), haveDribble ? 100 : 0);

            tweenToValue(_itemContainer.GetChild(0).Find("Slider").GetComponentInChildren<Slider>(), statusVO.skill.power);
            tweenToValue(_itemContainer.GetChild(1).Find("Slider").GetComponentInChildren<Slider>(), statusVO.skill.spin);
            tweenToValue(_itemContainer.GetChild(2).Find("Slider").GetComponentInChildren<Slider>(), statusVO.skill.drop);
            tweenToValue(_itemContainer.GetChild(3).Find("Slider").GetComponentInChildren<Slider>(), statusVO.skill.volly);
            tweenToValue(_itemContainer.GetChild(4).Find("Slider").GetComponentInChildren<Slider>(), statusVO.skill.dribble);

            // valueChanged is set by tweenToValue, so this check must come after all ten tweens.
            if (valueChanged)
            {
                SoundManager.playSound(SoundManager.instance.loading);
            }
        }, this._isFirstRefresh ? 0.8f : 0.35f);

        this._isFirstRefresh = false;

        _itemContainer.GetChild(0).Find("add/icon").gameObject.SetActive(havePower);
        _itemContainer.GetChild(1).Find("add/icon").gameObject.SetActive(haveSpin);
        _itemContainer.GetChild(2).Find("add/icon").gameObject.SetActive(haveDrop);
        _itemContainer.GetChild(3).Find("add/icon").gameObject.SetActive(haveVolly);
        _itemContainer.GetChild(4).Find("add/icon").gameObject.SetActive(haveDribble);

        _itemContainer.GetChild(0).Find("add/noItem").gameObject.SetActive(!havePower);
        _itemContainer.GetChild(1).Find("add/noItem").gameObject.SetActive(!haveSpin);
        _itemContainer.GetChild(2).Find("add/noItem").gameObject.SetActive(!haveDrop);
        _itemContainer.GetChild(3).Find("add/noItem").gameObject.SetActive(!haveVolly);
        _itemContainer.GetChild(4).Find("add/noItem").gameObject.SetActive(!haveDribble);
    }


    /// <summary>
    /// skill is on a 0 to 100 scale and maps to a slider value of 0 to 1.
    /// </summary>
    private void tweenToValue(Slider slider, int skill)
    {
        // A change under half a percent is not counted as movement.
        if (Mathf.Abs(slider.GetComponent<Slider>().value - skill / 100f) >= 0.005) { this.valueChanged = true; }

        // Duration grows with the value and is held between 0.3 and 0.8 seconds, e.g. 10 gives 0.4
        // s and 50 gives 0.8 s.
        float time = Mathf.Clamp(skill / 20f * 0.8f, 0.3f, 0.8f);
        slider.GetComponent<Slider>().DOValue(skill / 100f, time);
    }

    public void close()
    {
        SoundManager.playSound(SoundManager.instance.btnClickSound);
        transform.Find("Panel").GetComponent<UIZoomEffect>().hide(false);
        transform.Find("bottom").GetComponent<UISlideEffect>().hide(false);
        // The one second wait lets the hide effects finish before the next screen opens and this
        // one is destroyed.
        DelayCall.call(p =>
        {
            if (this.backToMoreView)
            {
                MoreView.create();
            }
            else
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene("LeagueScene");
            }
            GameObject.Destroy(this.gameObject);
        }, 1);

        LeagueSession.instance.slidingUI();
    }

    private void OnDestroy()
    {
        LeagueSession.instance.onItemViewShow -= onItemViewShow;
        LeagueSession.instance.onItemViewHide -= onItemViewHide;
        _destroyed = true;
    }

    private void onItemViewShow()
    {
        // The canvas is only hidden, not destroyed, so the view stays subscribed while the item
        // screen is open.
        GetComponent<Canvas>().enabled = false;
        ItemView.instance.isBackToSkillView = true;
    }

    private void onItemViewHide()
    {
        GetComponent<Canvas>().enabled = true;
        GetComponent<CanvasGroup>().alpha = 0;
        GetComponent<CanvasGroup>().DOFade(1, 0.5f);
        // Items may have changed on the item screen, so the bars and icons are rebuilt.
        refreshView();
    }

    public void showHelp(int dex)
    {

    }

    public void onFaq()
    {
        SkillFaqView.create();
    }

    public void addItem(int dex)
    {
        Debug.Log(dex);

        ItemView comp = ItemView.create(ItemView.SHOES_TAB, false, true);
        comp.isBackToSkillView = true;
    }

}
