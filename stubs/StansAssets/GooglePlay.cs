// Stands in for Stan's Assets Android Native's Google Play Games part (GooglePlayConnection,
// GooglePlayManager and their result types): connecting succeeds at once for a local player,
// a board's best submitted score and unlocked achievements are kept in memory, the "show" calls write a line.
using System;
using System.Collections.Generic;
using UnityEngine;
using SA.Common.Models;
using SA.Common.Pattern;

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }
public enum GP_ConnectionResultCode { SUCCESS }

public class GooglePlayConnectionResult
{
    public GP_ConnectionResultCode code = GP_ConnectionResultCode.SUCCESS;
    public bool IsSuccess { get { return code == GP_ConnectionResultCode.SUCCESS; } }
}

public class GooglePlayConnection : Singleton<GooglePlayConnection>
{
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;
    GPConnectionState state;

    public static GPConnectionState State { get { return HasInstance ? Instance.state : GPConnectionState.STATE_DISCONNECTED; } }

    public void Connect()
    {
        state = GPConnectionState.STATE_CONNECTED;
        GooglePlayManager.Instance.player = new GooglePlayerTemplate { playerId = "local", name = "Player" };
        ActionConnectionResultReceived?.Invoke(new GooglePlayConnectionResult());
    }
}

public class GooglePlayerTemplate
{
    public string playerId, name, iconImageUrl = string.Empty;
}

public class GPLeaderBoard
{
    public string Id;
    public override string ToString() { return Id; }
}

public class GP_LeaderboardResult : Result
{
    public GPLeaderBoard Leaderboard;
}

public class GooglePlayManager : Singleton<GooglePlayManager>
{
    public static event Action<GP_LeaderboardResult> ActionScoreSubmited;
    public GooglePlayerTemplate player;
    public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
    public readonly HashSet<string> achievements = new HashSet<string>();
    public readonly Dictionary<string, int> achievementSteps = new Dictionary<string, int>();

    public void SubmitScoreById(string leaderboardId, long score, string tag = "")
    {
        // a board keeps the player's best score
        if (!scores.TryGetValue(leaderboardId, out long best) || score > best) scores[leaderboardId] = score;
        ActionScoreSubmited?.Invoke(new GP_LeaderboardResult { Leaderboard = new GPLeaderBoard { Id = leaderboardId } });
    }

    public void ShowLeaderBoardById(string leaderboardId)
    {
        Debug.Log("GooglePlay: leaderboard " + leaderboardId + " " + (scores.TryGetValue(leaderboardId, out long s) ? s.ToString() : "-"));
    }

    public void UnlockAchievementById(string achievementId) { achievements.Add(achievementId); }

    /// <summary>
    /// Steps only add up here and never unlock the achievement, unlike Google Play, which unlocks
    /// an incremental achievement once its total steps are reached.
    /// </summary>
    public void IncrementAchievementById(string achievementId, int numsteps)
    {
        achievementSteps.TryGetValue(achievementId, out int n);
        achievementSteps[achievementId] = n + numsteps;
    }

    public void ShowAchievementsUI() { Debug.Log("GooglePlay: achievements " + string.Join(",", achievements)); }

    public void ResetAllAchievements() { achievements.Clear(); achievementSteps.Clear(); }
}
