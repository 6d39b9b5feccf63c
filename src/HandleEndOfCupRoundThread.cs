using System;

/// <summary>
/// Ends a cup round after the player's match: applies his result, quick-simulates the round's
/// other matches of the cup and moves the cup to its next round. The work runs on a worker thread
/// (or at once when useThread is false); onDone is called on the main thread from Update, and
/// instance stays set until then.
/// </summary>
public class HandleEndOfCupRoundThread : HandleEndOfRoundThread
{
    public static HandleEndOfCupRoundThread instance;

    public static void run(MatchResult result, int cupID, int round, Action onDone, bool useThread = true)
    {
        HandleEndOfCupRoundThread h = create<HandleEndOfCupRoundThread>(onDone);
        instance = h;
        h.work(() => handle(result, cupID, round), useThread);
    }

    static void handle(MatchResult result, int cupID, int round)
    {
        CupStatusVO cup = CupSimulator.getCupStatusVO(cupID);
        CupSimulator.handleMyResult(result, cup);
        CupSimulator.handleRestTeamsResults(round, cupID);
        CupSimulator.handleEndOfRound(cup, false);
    }

    protected override void finished()
    {
        instance = null;
    }
}
