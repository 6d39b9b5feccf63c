/*
 * Tutorial popup for the dribble slider. create stores a callback that OnDestroy runs, so close,
 * which destroys the view, resumes the caller. skip clears the callback first and opens
 * TutoFinishedView instead. The static retryTime counts closes; once it exceeds 1, the view shows
 * skip and labels the close button as retry.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class DribbleTutoView : MonoBehaviour {
    /// <summary>
    /// Static, so the count is shared by all instances and is not reset here.
    /// </summary>
    public static int retryTime = 0;

    Action callBack;

	void Start () {
        if (retryTime > 1)
        {
            skipButton.gameObject.SetActive(true);
            closeBtn.GetComponentInChildren<Text>().text = LM.getText("retry");
        }
        else
        {
            skipButton.gameObject.SetActive(false);
            closeBtn.GetComponentInChildren<Text>().text = LM.getText("ok");
        }
              
	}

    public Button skipButton;
    public Button closeBtn;
    public static DribbleTutoView create(Action callBack)
    {
        GameObject obj = Resources.Load<GameObject>("ui/league/DribbleTutoView");
        GameObject uiObj = GameObject.Instantiate(obj);

        DribbleTutoView script = uiObj.GetComponent<DribbleTutoView>();
        script.callBack = callBack;
        return script;
    }
	void Awake()
	{
		
	}

    /// <summary>
    /// Destroying the object sends the callback through OnDestroy. The count is logged before it is
    /// incremented, so the first close logs 0.
    /// </summary>
    public void close()
    {
        GameObject.Destroy(this.gameObject);
        AM.instance.logEvent("retry_dribble_tuto", retryTime.ToString());
        retryTime++;
        SoundManager.playSound(SoundManager.instance.btnClickSound, 0, 1, 1);
    }

    /// <summary>
    /// With the callback cleared the caller is never resumed; the view is only deactivated.
    /// </summary>
    public void skip()
    {

        callBack = null;
        this.gameObject.SetActive(false);
        TutoFinishedView.create();
        SoundManager.playSound(SoundManager.instance.btnClickSound, 0, 1, 1);
        AM.instance.logEvent("skip_dribble_tuto", "no_set_action");
    }

    void OnDestroy()
    {
        if (callBack != null)
        {
            callBack();
        }
        callBack = null;
    }
	
}
