/*
 * Persistent single loader that fetches event XML on Start and passes it to EventConfProxy. Later
 * copies destroy themselves in Awake. retry stores a callback that runs once after the next
 * download attempt ends, whether it worked or not.
 */
using UnityEngine;
using System.Collections;
using System;

public class EventLoader : MonoBehaviour {

    public static EventLoader instance
    {
        get
        {
            return _instance;
        }
    }
    
    /// <summary>
    /// This is false here, so the editor downloads too.
    /// </summary>
    bool loadLocalData = false;
    const string URL = "https://config.example/league/events.xml";

    static EventLoader _instance;

    void Awake()
    {
        if (_instance != null)
        {
            this.enabled = false;
            Destroy(this.gameObject);
            return;
        }
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }
	void Start () {
        startLoad();
	}

    void startLoad()
    {
        // The local branch never runs callBack.
        if (Application.isEditor && loadLocalData)
        {
            onLoaded(Resources.Load<TextAsset>("conf/events/events").text);
        }
        else
        {
            // Cancels a download in progress so only one runs at a time. A callback stored by
            // retry stays set and runs after the new attempt.
            StopAllCoroutines();
            StartCoroutine(loadCor());
        }
    }

    Action callBack;

    IEnumerator loadCor()
    {
        // A random query value makes each request URL different, so a cached copy is not reused.
        WWW www = new WWW(URL + "?ran=" + UnityEngine.Random.Range(0f,1f));
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            // A list that fails to parse is logged like a failed load, so the callback still runs.
            try { onLoaded(www.text); }
            catch (Exception e) { Debug.Log(e.Message); }
        }
        else
        {
            Debug.Log(www.error);
        }

        if (callBack != null)
        {
            callBack();
            callBack = null;
        }
    }

    void onLoaded(string xml)
    {
        EventConfProxy.instance.initData(xml);
    }

    public void retry(Action callBack)
    {
        this.callBack = callBack;
        startLoad();
    }
}
