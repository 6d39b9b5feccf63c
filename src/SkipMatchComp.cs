using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Quickly simulates the next round for the player's team, whether league, cup, or a round without
/// the player.
/// </summary>
public class SkipMatchComp : MonoBehaviour
{
    Action _callBack;
    bool _pending;

    /// <summary>
    /// Returns false and does nothing while a round end, loading overlay or round skip is still in
    /// progress, or a skip asked for has not started yet, so two simulations never overlap.
    /// </summary>
    public bool simNextMatch(Action callBack)
    {
        if (_pending) { return false; }
        if (HandleEndOfLeagueRoundThread.instance != null) { return false; }
        if (HandleEndOfCupRoundThread.instance != null) { return false; }
        if (StageLoading.instance != null) { return false; }
        if (SkipNoMeRound.instance != null) { return false; }

        _callBack = callBack;
        _pending = true;
        StartCoroutine(handle());

        return true;
    }

    IEnumerator handle()
    {
        // Waits one frame before reading league data.
        yield return null;
        _pending = false;
        LeagueStatusVO vo = CookieForLeague.currentLeagueData;

        // Nothing is left to play once every league season and every cup has ended.
        if (vo.isAllSeasonEnd && CupSimulator.isAllCupEnd)
        {
            Debug.Log("All season done");
            if (_callBack != null)
            {
                _callBack();
            }
            yield break;
        }

        EncounterVO myEvo = AllEncounterUtil.getEncounterVO(vo.myTeam, vo.round, vo.myTeamStatus.leagueIndex, true);

        //my round
        if (myEvo == null)
        {
            Debug.Log("Skiping no me round " + vo.round);
            SkipNoMeRound.create(() =>
            {
                Debug.Log("skiped to round " + (vo.round));

                if (_callBack != null)
                {
                    _callBack();
                }
            });
            yield break;
        }

        // A cup round in which the player's team has no match is resolved for all other teams,
        // without playing a match.
        CupStatusVO nextCup = CupEncounterUtil.getNextCup(vo.round);

        //no my cup
        if (nextCup != null && myEvo.cupID != nextCup.cupID && CupEncounterUtil.getEncounterVO(CupSimulator.getMyTeamByCup(nextCup), nextCup.round, nextCup) == null)
        {
            Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!+++++++++++++++++++++skip no user cup " + nextCup.cupID + "    round:" + nextCup.round);

            CupSimulator.handleRestTeamsResults(nextCup.round, nextCup.cupID);
            CupSimulator.handleEndOfRound(nextCup, true);
            if (_callBack != null)
            {
                _callBack();
            }
            yield break;
        }

        if (!myEvo.isLeague)
        {
            CupStatusVO cupStatus = CupSimulator.getCupStatusVO(myEvo.cupID);
            Debug.Log("+++++++++++++++++++++++cup " + myEvo.cupID + " " + myEvo.team1 + " v " + myEvo.team2 + "      round:" + cupStatus.round + "    " + CupSimulator.getRoundName(cupStatus, cupStatus.round));
            simMyNextCupRound();

            // National cups are played by the national team, so the team ID to check differs.
            int yourTeamID = CupConfProxy.instance.getCupVO(myEvo.cupID).isNationalMatch ? vo.myNationalTeam : vo.myTeam;

            if (CupSimulator.isCupEndForTeam(yourTeamID, myEvo.cupID))
            {
                CupStatusVO status = CupSimulator.getCupStatusVO(myEvo.cupID);
                Debug.Log("****** my cup " + CupConfProxy.instance.getCupVO(myEvo.cupID).name + " is end");
            }

            if (_callBack != null)
            {
                _callBack();
            }
            yield break;
        }

        simMyNextLeague(myEvo);
    }

    private void simMyNextLeague(EncounterVO evo)
    {
        LeagueStatusVO vo = CookieForLeague.currentLeagueData;

        MatchResult result = QuickSimulateMatchUtil.getResult(evo.team1, evo.team2, true);

        // Both sides get 0 or 1 goals and the player's team gets 3 more, so it always wins, e.g. 1
        // to 0 becomes 4 to 0.
        result.team1Goals = UnityEngine.Random.Range(0, 2);
        result.team2Goals = UnityEngine.Random.Range(0, 2);

        if (vo.myTeam == result.team1) { result.team1Goals += 3; } else { result.team2Goals += 3; }
        result.playerAssist = UnityEngine.Random.Range(0, 2);
        result.playerGoals = UnityEngine.Random.Range(0, 2);

        // The callback runs from the round end handler, which has moved the round on, hence the
        // round minus one in the log.
        HandleEndOfLeagueRoundThread.run(result, vo.round, () =>
        {
            Debug.Log("Round end " + (vo.round - 1) + "  <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<");
            if (_callBack != null) { _callBack(); }
        }, false, true);
    }


    private void simMyNextCupRound()
    {
        LeagueStatusVO vo = CookieForLeague.currentLeagueData;
        EncounterVO evo = AllEncounterUtil.getEncounterVO(vo.myTeam, vo.round, vo.myTeamStatus.leagueIndex, true);
        CupStatusVO status = CupSimulator.getCupStatusVO(evo.cupID);
        // A national cup plays the national team, so the winning goals go to that team rather than
        // the club.
        int yourTeamID = status.info.isNationalMatch ? CookieForLeague.currentLeagueData.myNationalTeam : CookieForLeague.currentLeagueData.myTeam;

        if (evo != null)
        {
            MatchResult r = new MatchResult();
            r.team1 = evo.team1;
            r.team2 = evo.team2;
            r.team1Goals = UnityEngine.Random.Range(0, 4);
            r.team2Goals = UnityEngine.Random.Range(0, 4);

            // The player's team scores 2 or 3 and the other side 0 or 1, so it always wins; the
            // draw above only stays when the team plays neither side.
            if (r.team1 == yourTeamID)
            {
                r.team1Goals = UnityEngine.Random.Range(2, 4);
                r.team2Goals = UnityEngine.Random.Range(0, 2);
            }

            if (r.team2 == yourTeamID)
            {
                r.team2Goals = UnityEngine.Random.Range(2, 4);
                r.team1Goals = UnityEngine.Random.Range(0, 2);
            }

            r.playerAssist = UnityEngine.Random.Range(0, 2);
            r.playerGoals = UnityEngine.Random.Range(0, 2);

            CupSimulator.handleMyResult(r, status);
        }

        // After the player's match, the other matches of the same cup round are resolved and the
        // round is closed.
        simLeftCupRound(evo.cupID);
    }

    private void simLeftCupRound(int cupID)
    {
        LeagueStatusVO vo = CookieForLeague.currentLeagueData;
        CupStatusVO status = CupSimulator.getCupStatusVO(cupID);
        CupSimulator.handleRestTeamsResults(status.round, cupID);
        CupSimulator.handleEndOfRound(status, false);
    }
}
