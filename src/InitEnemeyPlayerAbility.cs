/*
 * Configures an enemy AI's reaction time, tackle-pass reaction distance, top speed, slide-tackle
 * ratio and collide-ball no-react time. In league mode most values are interpolated from the enemy
 * team's clamped ability divided by 100, and other modes get fixed values. Reaction time is then
 * multiplied by harderRatio, which shrinks it as the user's lead grows.
 */
using UnityEngine;

public class InitEnemeyPlayerAbility
{
    public void InitEnemeyPlayerAI(EnemeyPlayerAI ai)
    {
        initTaclePassReactTime(ai);
        initTaclePassReactDis(ai);
        initPlayerSpd(ai);
        initSlideTacleRatio(ai);
        initCollideBallNoReactTime(ai);
    }

    private void initSlideTacleRatio(EnemeyPlayerAI ai)
    {
        if (MatchSimulator.instance != null)
        {
            float ablity = TeamsConfigProxy.instance.getTeamVOByID(MatchSimulator.instance.enemeyTeam).clampledAblity;
            // Ability times 0.006, held within 0.2..0.8: ability 100 gives 0.6, and ability 20
            // gives 0.12, which clamps to 0.2. This branch tests for a running MatchSimulator
            // rather than the game mode.
            ai.slideTackeRatio = Mathf.Clamp(ablity / 100 * 0.6f, 0.2f, 0.8f);
        }
        else
        {
            ai.slideTackeRatio = 0.5f;
        }
    }

    private void initCollideBallNoReactTime(EnemeyPlayerAI ai)
    {
        float rMin = 0.35f;
        float rMax = 0.8f;

        if (GameSession.mode == GameMode.LEAGUE)
        {
            float ablity = TeamsConfigProxy.instance.getTeamVOByID(MatchSimulator.instance.enemeyTeam).clampledAblity;
            // The interpolation runs from high to low, so stronger teams wait less: ability 60
            // gives 0.8 - 0.45 × 0.6 = 0.53.
            ai.collideBallNoReactTime = Mathf.Lerp(rMax, rMin, ablity / 100);

        }
        else
        {
            ai.collideBallNoReactTime = rMax;
        }
    }

    private void initTaclePassReactDis(EnemeyPlayerAI ai)
    {
        float rMin = 5f;
        float rMax = 8f;
        if (GameSession.mode == GameMode.LEAGUE)
        {
            float ablity = TeamsConfigProxy.instance.getTeamVOByID(MatchSimulator.instance.enemeyTeam).clampledAblity;
            // Rises with ability from 5 to 8, and outside league mode the top value 8 is used,
            // whereas speed below falls back to its minimum.
            ai.taclePassReactDis = Mathf.Lerp(rMin, rMax, ablity / 100);
        }
        else
        {
            ai.taclePassReactDis = rMax;
        }
    }

    private void initPlayerSpd(EnemeyPlayerAI ai)
    {
        float rMax = 4.8f;
        float rMin = 4.0f;
        if (GameSession.mode == GameMode.LEAGUE)
        {
            float ablity = TeamsConfigProxy.instance.getTeamVOByID(MatchSimulator.instance.enemeyTeam).clampledAblity;
            ai.maxSpd = Mathf.Lerp(rMin, rMax, ablity / 100);
        }
        else
        {
            ai.maxSpd = rMin;
        }
    }

    private void initTaclePassReactTime(EnemeyPlayerAI ai)
    {

        float rMin = 0.15f;
        float rMax = 0.75f;
        if (GameSession.mode == GameMode.LEAGUE)
        {
            if(CookieForLeague.currentLeagueData.season == 1 && CookieForLeague.currentLeagueData.round <= 6)
            {
                // Rounds 1 to 6 of season one ignore ability and use 0.75 × 1.5 = 1.125 before
                // harderRatio is applied.
                ai.reactTime = rMax * 1.5f;
            }
            else
            {
                float ablity = TeamsConfigProxy.instance.getTeamVOByID(MatchSimulator.instance.enemeyTeam).clampledAblity;
                ai.reactTime = Mathf.Lerp(rMax, rMin, ablity / 100);
            }
           
        }
        else
        {
            ai.reactTime = rMax;
        }

        // Applied after both branches: a 1.125 early-season time with a three-goal user lead
        // becomes 0.675.
        ai.reactTime *= harderRatio;
    }

    private float harderRatio
    {
        get
        {
            // Returns 1 outside league mode or when there is no simulator or result, and otherwise
            // picks a multiplier from the goal difference.
            if(GameSession.mode != GameMode.LEAGUE)
            {
                return 1;
            }

            MatchSimulator ms = MatchSimulator.instance;
            if (ms == null)
            {
                return 1;
            }

            if (ms.result == null)
            {
                return 1;
            }

            // margin is the user's lead.
            int enemeyGoals = ms.team1 == ms.myTeam ? ms.result.team2Goals : ms.result.team1Goals;
            // Whichever side team1 is, the user's goals come from the matching team1Goals or
            // team2Goals field.
            int myGoals = ms.team1 == ms.myTeam ? ms.result.team1Goals : ms.result.team2Goals;

            int margin = myGoals - enemeyGoals;
            // Leads of 3 or more, 2 and 1 map to 0.6, 0.75 and 0.85, and a draw or deficit keeps
            // 1.
            if (margin >= 3)
            {
                return 0.6f;
            }
            else if (margin >= 2)
            {
                return 0.75f;
            }
            else if (margin >= 1)
            {
                return 0.85f;
            }
            else
            {
                return 1;
            }
        }
    }


}
