/*
 * A timing mini-game on a slider: create loads the prefab, Start raises its panel above a world
 * target and places a good zone at a randomized point, and Update fills the slider faster the
 * longer the mouse button is held. Releasing inside the zone reports true to callBack; releasing
 * outside it, or filling to the end, reports false, and the object is then destroyed. When the
 * level's tuto value is 5, index 0 first waits for DribbleTutoView to close and shows a hint.
 * Indexes 0 and 1 also slow the fill inside the zone and reset on a miss instead of failing.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class DSlider : MonoBehaviour {
	Slider slider;
    public GameObject aniObj;
    GameObject goodZone;

    int _index;
    public float slowRatio = 0.5f;
    public float goodRatio = 0.1f;
    public Action<bool> callBack;

    protected float _startTime = 0;
    protected float _waitTime = 0;

    public Transform targetTrans;
    public Transform ballTrans;
    public Color normalColor;
    public Color successColor;
    public Transform startP;
    public Transform endP;

    bool _isTuto;
    Animator tutoAni;
    Text tutoTxt;
    
    bool _isSubTuto;
    bool _inTuto;

    /// <summary>
    /// The caller sets target, callback and index before Start runs. The index shifts the zone
    /// position and the speed, and indexes 0 and 1 select the tutorial variants.
    /// </summary>
    public static DSlider create(Transform targetTrans, int index, Action<bool> callBack)
    {
        GameObject obj = Resources.Load<GameObject>("ui/DSlider");
        GameObject uiObj = GameObject.Instantiate(obj);

        DSlider script = uiObj.GetComponent<DSlider>();
        script.targetTrans = targetTrans;
        script.callBack = callBack;
        script._index = index;

        return script;
}

    void Start ()
    {
        setPos();

        // Index 0 gets the guided tutorial with the hint panel. Index 1 only gets the extra
        // slowdown and the reset on a miss.
        _isTuto = LevelManager.instance.getDataByLevel(GameSession.level).tuto == 5 && _index == 0;
        _isSubTuto = LevelManager.instance.getDataByLevel(GameSession.level).tuto == 5 && _index == 1;

        transform.Find("Panel/tuto").gameObject.SetActive(_isTuto);

        tutoAni = transform.Find("Panel/tuto").GetComponentInChildren<Animator>();
        tutoTxt = transform.Find("Panel/tuto").GetComponentInChildren<Text>();
        tutoTxt.text = LM.getText("press");
        aniObj.SetActive(false);
        _startTime = Time.time;
        slider = GetComponentInChildren<Slider>();
        slider.value = 0;
        goodZone = slider.transform.Find("goodZone").gameObject;
        goodZone.transform.localScale = new Vector3(goodRatio, 1, 1);
        goodZone.GetComponent<Image>().color = normalColor;
        // Zone centre as a fraction of the slider. For index 0 it falls between 0.4 and 0.55, and
        // for index 2 between 0.6 and 0.75.
        _middleRatio = _index / 10.0f + 0.5f + UnityEngine.Random.Range(-0.1f, 0.05f);
        // Uses the same fraction as isSucess, so the drawn zone lines up with the range that
        // counts as success.
        goodZone.transform.localPosition = Vector3.Lerp(startP.localPosition, endP.localPosition, _middleRatio);
        GetComponent<Canvas>().worldCamera = Camera.main;       
        checkNeedShowTuto();
        // Acceleration rises with index, for example 10.5 for index 0 and 11.5 for index 2.
        acc = 10.5f + _index * 0.5f;
	}

    /// <summary>
    /// Skipped on replays. In the index-0 tutorial it hides this canvas, and _inTuto blocks Update
    /// until the tutorial view's callback turns the canvas back on.
    /// </summary>
    void checkNeedShowTuto()
    {
        if (GameSession.isReplay)
        {
            return;
        }
        int lastTuto = LevelManager.instance.getDataByLevel(GameSession.level).tuto;
        if (lastTuto == 5 && _index == 0)
        {
            GetComponent<Canvas>().enabled = false;
            DribbleTutoView.create(() =>
            {
                _inTuto = false;
                GetComponent<Canvas>().enabled = true;
            });
            _inTuto = true;
        }
    }

    /// <summary>
    /// Only y changes: the panel sits one eighth of the screen height above the target's screen
    /// point, which is 135 pixels on a screen 1080 pixels high.
    /// </summary>
    void setPos()
    {
        Vector3 screenPos = Camera.main.WorldToScreenPoint(targetTrans.position);
        Vector3 panelPos = transform.Find("Panel").GetComponent<RectTransform>().position;
        panelPos.y = screenPos.y + Screen.height / 8f;
        transform.Find("Panel").GetComponent<RectTransform>().position = panelPos;
    }

    /// <summary>
    /// Colours the zone by whether the current value is inside it. In the guided tutorial it also
    /// switches the hint to the release prompt.
    /// </summary>
    void tick()
    {
        if (isSucess(slider.value))
        {
            goodZone.GetComponent<Image>().color = successColor;
            if (_isTuto)
            {
                tutoAni.SetTrigger("release");
                tutoTxt.text = LM.getText("release");
            }
        }
        else
        {
            goodZone.GetComponent<Image>().color = normalColor;
        }
    }

    /// <summary>
    /// An inclusive window goodRatio wide around _middleRatio. With 0.5 and 0.1, values from 0.45
    /// to 0.55 succeed.
    /// </summary>
    public bool isSucess(float value)
    {
        float middle = _middleRatio;
        float min = middle - goodRatio / 2;
        float max = middle + goodRatio / 2;
        return value >= min && value <= max;
    }
    float _middleRatio = 0.5f;
    float _value = 0;
    bool _isDown;
    float _passedTime;
    float acc = 10;

    bool _isIn;
    bool _isOut;

    bool finished;
	/// <summary>
	/// Nothing happens while the tutorial view is open, after a result, or before _waitTime has
	/// passed since Start.
	/// </summary>
	void Update () {
        if (_inTuto)
        {
            return;
        }
        if (finished)
        {
            return;
        }
        if (Time.time - _startTime < _waitTime)
        {
            return;
        }

        // A fresh press restarts the hold clock, so the fill starts slowly again. _isDown makes
        // later steps require a press that this component saw.
        if (Input.GetMouseButtonDown(0))
        {
            _passedTime = 0;
            _isDown = true;
        }
        if (Input.GetMouseButton(0) && _isDown)
        {
            
            // Speed grows with the square of the hold time. After 0.5 s at acc 10.5 it is 2.625
            // per second, before the frame-time scaling.
            float delta = _passedTime * _passedTime * acc;
            
            delta *= Time.deltaTime;
            // Inside the zone, both the step and the hold clock slow by slowRatio. The tutorials
            // slow the step further still, by 0.03 or 0.05.
            if (isSucess(slider.value))
            {
                delta *= slowRatio;
                if (_isTuto)
                {                    
                    delta *= 0.03f;
                }
                if (_isSubTuto)
                {                   
                    delta *= 0.05f;
                }
                _passedTime += Time.deltaTime * slowRatio;
            }
            else
            {
                _passedTime += Time.deltaTime;
            }
     
            // Each frame's step is capped below the zone width, 0.09 for a width of 0.1, so no
            // step can jump over the zone.
            if (delta >= goodRatio * 0.9f)
            {
                delta = goodRatio * 0.9f;
            }
            _value += delta;
            slider.value = _value;
            
            // Reaching the end counts as failure. Destroy takes effect at the end of the frame, so
            // tick and the animation line below still run.
            if(_value >= 1)
            {
                finished = true;
                if(callBack!=null)
                callBack(false);
                hide();
            }
            tick();
            aniObj.SetActive(true);
        }
        // The release counts only after the slider has moved and the press began here.
        if (_value != 0 && Input.GetMouseButtonUp(0) && _isDown)
        {
            // In either tutorial a miss resets the slider to zero and play goes on with no
            // callback.
            if (!isSucess(slider.value))
            {
                if (_isTuto || _isSubTuto)
                {
                    aniObj.SetActive(false);
                    _value = 0;
                    slider.value = 0;
                    finished = false;
                    tick();
                    return;
                }
            }
            aniObj.SetActive(false);
            finished = true;

            if (isSucess(slider.value))
            {
                if (callBack != null)
                    callBack(true);
            }
            else
            {
                if(callBack!=null)
                callBack(false);
            }
            hide();
        }

	}

    /// <summary>
    /// Deactivating hides the object at once, and Destroy removes it at the end of the frame.
    /// OnDestroy then drops the callback.
    /// </summary>
    void hide()
    {
        this.gameObject.SetActive(false);
        Destroy(this.gameObject);

    }
    void OnDestroy()
    {
        callBack = null;
    }

}
