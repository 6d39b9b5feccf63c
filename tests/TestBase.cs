using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// Base of every test: a fresh engine, a fresh PlayerPrefs file and the game's statics as at launch.
public abstract class GameTest : IDisposable
{
    protected const float DT = 1 / 30f;

    protected GameTest()
    {
        Engine.Reset();
        // statics a test may have left: the match settings, a fresh store and no connect handlers of
        // the last test's GPlayService, no ad watched, the events unloaded
        GameSession.mode = GameMode.LEAGUE;
        GameSession.level = 1;
        GameSession.isReplay = false;
        ReplayManager.data = null;
        setStatic(typeof(Purchaser), "_instance", null);
        setStatic(typeof(GooglePlayConnection), "ActionConnectionResultReceived", null);
        UnityPurchasing.payNextPurchase = false;
        setStatic(typeof(MyMatchResultView), "_watchAdRound", -2);
        setStatic(typeof(EventConfProxy), "_instance", null);
        PlayerPrefs.filePath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
        PlayerPrefs.DeleteAll();
    }

    public virtual void Dispose()
    {
        Engine.Reset();
    }

    static void setStatic(Type type, string field, object value)
    {
        type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
    }

    // A career in slot 0 at team (1: Ardon, league 1) with the national team national.
    protected static LeagueStatusVO start(int team = 1, int national = 10000)
    {
        WorldSimulator.initLeague(0, team, national, "Hunter");
        CookieForLeague.setCurrentLeauge(0);
        return CookieForLeague.currentLeagueData;
    }

    // The league scene's session, without the hub its Start opens unless hub.
    protected static LeagueSession session(bool hub = false)
    {
        LeagueSession s = new GameObject("LeagueSession").AddComponent<LeagueSession>();
        s.enabled = hub; // a disabled session never starts, so opens no hub
        return s;
    }

    // What the prefab would hold: a placeholder instance with T on it.
    protected static T make<T>(string prefab) where T : Component
    {
        return UnityEngine.Object.Instantiate(Resources.Load<GameObject>(prefab)).GetComponent<T>();
    }

    protected static string text(Component c, string path)
    {
        return c.transform.Find(path).GetComponent<Text>().text;
    }

    protected static T live<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    // Runs frames until done, for at most 10 s: a worker thread's callback lands in a frame.
    protected static void until(Func<bool> done)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!done() && clock.ElapsedMilliseconds < 10000)
        {
            Engine.Frame(DT);
            Thread.Sleep(1);
        }
        Assert.True(done());
    }

    // Lets a background save finish, as a player waits between taps.
    protected static void saved()
    {
        until(() => SaveLeagueThread.instance == null);
    }
}
