using System;
using System.Threading;
using UnityEngine;

/// <summary>
/// Ends a cup round after the player's match: applies his result, quick-simulates the round's
/// other matches of the cup and moves the cup to its next round. The work runs on a worker thread
/// (or at once when useThread is false); onDone is called on the main thread from Update, and
/// instance stays set until then.
/// </summary>
public class HandleEndOfCupRoundThread : MonoBehaviour
{
    public static HandleEndOfCupRoundThread instance;

    Action _onDone;
    volatile bool _done;

    public static void run(MatchResult result, int cupID, int round, Action onDone, bool useThread = true)
    {
        HandleEndOfCupRoundThread h = new GameObject("HandleEndOfCupRoundThread").AddComponent<HandleEndOfCupRoundThread>();
        DontDestroyOnLoad(h.gameObject);
        instance = h;
        h._onDone = onDone;
        if (!useThread)
        {
            handle(result, cupID, round);
            h.finish();
            return;
        }
        new Thread(() =>
        {
            try
            {
                handle(result, cupID, round);
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
            h._done = true;
        }).Start();
    }

    static void handle(MatchResult result, int cupID, int round)
    {
        CupStatusVO cup = CupSimulator.getCupStatusVO(cupID);
        CupSimulator.handleMyResult(result, cup);
        CupSimulator.handleRestTeamsResults(round, cupID);
        CupSimulator.handleEndOfRound(cup, false);
    }

    void Update()
    {
        if (_done) finish();
    }

    void finish()
    {
        _done = false;
        instance = null;
        Destroy(gameObject);
        if (_onDone != null) _onDone();
    }
}
