/*
 * Wraps the Google Play Games and Android plugin calls behind one persistent scene object:
 * connecting, leaderboard scores, achievements, screenshot sharing, a plus button and saving
 * images to the gallery. The first instance survives scene loads, later copies destroy themselves,
 * and callers reach it through the static instance. Connection results arrive through the plugin's
 * ActionConnectionResultReceived event, which Start subscribes. Success and failure are forwarded
 * to the public handler delegates, and a success is recorded in Cookie so the next launch
 * reconnects on its own. Score submission keeps one pending callback, which the score event fires
 * once and then clears.
 */
using UnityEngine;
using UnityEngine.UI;
using SA.Common.Pattern;
using SA.Common.Models;
using System;

public class GPlayService : MonoBehaviour 
{

    public const string LEADERBOARD_ID_FOR_TOTAL_GOALS = "YOUR_LEADERBOARD_ID_TOTAL_GOALS";
    public const string LEADERBOARD_ID_FOR_TOTAL_ASSISTS = "YOUR_LEADERBOARD_ID_TOTAL_ASSISTS";
    public const string LEADERBOARD_ID_FOR_COIN_KICK = "YOUR_LEADERBOARD_ID_COIN_KICK";
    public const string LEADERBOARD_LEADERBOARD_FOR_MARKET_VALUE = "YOUR_LEADERBOARD_ID_MARKET_VALUE";

    /// <summary>
    /// Page the plus button created in ShowPlusButton points at.
    /// </summary>
    public string PLUS_URL { get { return "https://play.google.com/store/apps/details?id=com.torlevel.topscorer3"; } }

    /// <summary>
    /// Both handlers are plain multicast delegates, so several listeners can add themselves with +=
    /// and must remove themselves with -=.
    /// </summary>
    public delegate void OnConnectResultDelegate();
    /// <summary>
    /// Invoked after every successful connection, and also when ConnectService is called while
    /// already connected.
    /// </summary>
    public OnConnectResultDelegate OnConnectSuccessHandler;
    public OnConnectResultDelegate OnConnectFailHandler;

    private static GPlayService _instance;

    void Awake()
    {
        // A second copy, such as one from reloading the starting scene, removes itself, so only
        // the first object ever holds the static reference.
        if (_instance != null)
        {
            GameObject.Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        _instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // A copy that destroyed itself in Awake can still reach Start this frame; returning here
        // keeps it from subscribing the connection event a second time.
        if (_instance != this)
        {
            return;
        }

        GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;

        // Auto-connects only if a connection once succeeded, which OnPlayerConnected records; the
        // 0.2 second delay runs the connect after the rest of startup.
        if (Cookie.isGPConnectedBefore)
        {
            DelayCall.call((object p) =>
            {
                ConnectService();
            }, 0.2f);
        }
    }

    public static GPlayService instance { get { return _instance; } }
    private 
    AN_PlusButton PlusButton;

    public bool isReady { get { return GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED; } }
    /// <summary>
    /// The result arrives asynchronously through ActionConnectionResultReceived, so this only works
    /// after Start has subscribed that event.
    /// </summary>
    public void ConnectService()
    {
        // Already connected: runs the success path at once instead of asking the plugin to connect
        // again.
        if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
        {
            OnPlayerConnected();
            return;
        }
        // This is the class's own Debug method, which shadows UnityEngine.Debug and writes only to
        // txt.
        Debug("start connect ");

        GooglePlayConnection.Instance.Connect();

    }

    /// <summary>
    /// Only one callback is stored; a second submit before the first result replaces it, so only
    /// the latest caller hears back.
    /// </summary>
    public void SubmitScore(string boardID, int score,Action<bool> submitScoreCallBack = null)
    {
        _submitScoreCallBack = submitScoreCallBack;

        // Removing before adding keeps exactly one subscription however many submits are pending.
        GooglePlayManager.ActionScoreSubmited -= OnScoreSubmited;
        GooglePlayManager.ActionScoreSubmited += OnScoreSubmited;
        GooglePlayManager.Instance.SubmitScoreById(boardID, score, string.Empty);

        Debug("Score " + score + " Submited for " + boardID);

    }

    private Action<bool> _submitScoreCallBack;

    private void OnScoreSubmited(GP_LeaderboardResult result)
    {
        // The handler unsubscribes on its first result, so each submit round gets at most one
        // notification.
        GooglePlayManager.ActionScoreSubmited -= OnScoreSubmited;

        // The leaderboard details are only read on success.
        if (result.IsSucceeded)
        {
            Debug("resut " + result.ToString());
            Debug("Message " + result.Message);
            Debug("Leaderboard " + result.Leaderboard);
            Debug("Leaderboard ID " + result.Leaderboard.Id);
        }

        if (_submitScoreCallBack != null)
        {
            _submitScoreCallBack(result.IsSucceeded);
            // Cleared so a later unrelated score event cannot fire the same callback twice.
            _submitScoreCallBack = null;
        }
    }

    public void ShowLeaderBoard(string boardID)
    {
        GooglePlayManager.Instance.ShowLeaderBoardById(boardID);
    }

    public void TestShare()
    {

        Share(getScreenShot(), "ShareTitle", "ShareDesc");
    }

    public Texture2D getScreenShot()
    {
        // Full-screen RGB texture with no mipmaps; ReadPixels copies from the currently active
        // render target, so the result depends on when in the frame this runs.
        Texture2D tex2D = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        tex2D.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        // Apply uploads the read pixels so the texture can be used by the share and gallery calls.
        tex2D.Apply();

        return tex2D;
    }

    public void Share(Texture2D image,string title,string desc)
    {
        AndroidSocialGate.StartShareIntent(title, desc, image, string.Empty);
    }

    public void ShowPlusButton()
    {
        // Created lazily once at position (100, 100) and reused by later show and hide calls.
        if (PlusButton == null)
        {
            PlusButton = new AN_PlusButton(PLUS_URL, AN_PlusBtnSize.SIZE_STANDARD, AN_PlusBtnAnnotation.ANNOTATION_BUBBLE);
            PlusButton.SetPosition(100, 100);
        }

        if (!PlusButton.IsShowed)
        {
            PlusButton.Show();
        }
    }

    public void HidePlusButton()
    {
        // Before the first ShowPlusButton there is no button, and this does nothing.
        if (PlusButton != null && PlusButton.IsShowed)
        {
            PlusButton.Hide();
        }
    }

    public void SaveToGallery(Texture2D tex)
    {
        AndroidCamera cam = Singleton<AndroidCamera>.Instance;
        // The random suffix gives each saved image its own file name after the TOP_SCORER_ prefix.
        cam.SaveImageToGallery(tex, "TOP_SCORER_" + AndroidCamera.GetRandomString());
    }

    public void UnlockAchivement(string id)
    {

        GooglePlayManager.Instance.UnlockAchievementById(id);

    }

    public void ShowAchivementUI()
    {
        GooglePlayManager.Instance.ShowAchievementsUI();
    }

    private void OnPlayerConnected()
    {
        // Cached so other code can read the signed-in player's name and icon.
        currentPlayer = GooglePlayManager.Instance.player;

        string str = "On Player connected  " + currentPlayer.name + "   " + currentPlayer.iconImageUrl;
        Debug(str);

        if (OnConnectSuccessHandler != null)
        {
            OnConnectSuccessHandler();
        }

        // Read by Start on the next launch to decide whether to reconnect automatically.
        Cookie.isGPConnectedBefore = true;
    }

    /// <summary>
    /// Handler for the plugin's connection event, subscribed once in Start.
    /// </summary>
    private void ActionConnectionResultReceived(GooglePlayConnectionResult result)
    {
        if (result.IsSuccess)
        {
            OnPlayerConnected();
            Debug("Connected!");
        }
        else
        {
            if (OnConnectFailHandler != null)
            {
                OnConnectFailHandler();
            }
            Debug("Cnnection failed with code: " + result.code.ToString());
        }
    }

    /// <summary>
    /// Appends each message with a newline to txt; with no txt assigned, messages are dropped.
    /// </summary>
    private void Debug(object msg)
    {
        if (txt != null)
        {
            txt.text += msg + "\n";
        }
    }

    public void ClearAchivements()
    {
        GooglePlayManager.Instance.ResetAllAchievements();
    }

    public GooglePlayerTemplate currentPlayer;
    public Text txt;
}
