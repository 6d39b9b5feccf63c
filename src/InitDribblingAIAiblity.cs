/*
 * Sets a DribblingAI's two slider ratios: in league mode from the enemy team's clamped ability and
 * SKillDataUtil.dribbleRatio, otherwise from fixed values. Early rounds of season one use a higher
 * good-ratio ceiling (0.18) and a lower slow-ratio ceiling (0.45).
 */
using UnityEngine;

public class InitDribblingAIAiblity
{
    public void InitDribblingAI(DribblingAI ai)
    {
        float rMin = 0.08f;
        float rMax = 0.13f;
        if (CookieForLeague.currentLeagueData != null && CookieForLeague.currentLeagueData.season == 1 && CookieForLeague.currentLeagueData.round <= 5)
        {
            rMax = 0.18f;
        }
        if (GameSession.mode == GameMode.LEAGUE)
        {
            float ablity = TeamsConfigProxy.instance.getTeamVOByID(MatchSimulator.instance.enemeyTeam).clampledAblity;
            // Stronger teams get a smaller ratio: ability 50 gives Lerp(0.13, 0.08, 0.5) = 0.105,
            // and Mathf.Lerp clamps t to 0..1.
            ai.dSliderGoodRatio = Mathf.Lerp(rMax, rMin, ablity / 100);

        }
        else
        {
            ai.dSliderGoodRatio = rMax;
        }

        rMin = 0.3f;
        rMax = 0.8f;
        if (CookieForLeague.currentLeagueData != null && CookieForLeague.currentLeagueData.season == 1 && CookieForLeague.currentLeagueData.round <= 8)
        {
            rMax = 0.45f;
        }
        if (GameSession.mode == GameMode.LEAGUE)
        {
            ai.dSliderSlowRatio = Mathf.Lerp(rMax, rMin, SKillDataUtil.dribbleRatio);

        }
        else
        {
            ai.dSliderSlowRatio = rMin;
        }
    }
}
