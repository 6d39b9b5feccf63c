/*
 * A single-instance popup that summarises standings after a match. In league mode it shows a
 * five-team window around the player's team. In cup mode it shows either the group table or a
 * knockout bracket, with tweened scrolling to the next fixture. Start picks the mode from
 * LeagueSession.instance.evo.isLeague, and both modes finish with the player's goal and assist
 * counts and ranks. close runs only once: it plays the hide effects, may show a full-screen ad,
 * and after 0.8 seconds opens the skill assignment view or the league main view.
 */
using DG.Tweening;
using System.Collections.Generic;
using TExtensionMethods;
using UnityEngine;
using UnityEngine.UI;

public class SimpleLeaderboardView : MonoBehaviour
{
    /// <summary>
    /// Set on the first close call so that repeated taps do not queue nextStep or ads twice.
    /// </summary>
    private bool _hiding = false;
    public static SimpleLeaderboardView instance;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Returns null while a popup is open (instance is set in Awake and cleared in OnDestroy).
    /// </summary>
    public static SimpleLeaderboardView create()
    {
        if (instance != null)
        {
            return null;
        }
        GameObject prefab = Resources.Load<GameObject>("ui/league/SimpleLeaderboardView");
        GameObject go = Object.Instantiate(prefab);
        return go.GetComponent<SimpleLeaderboardView>();
    }

    private void Start()
    {
        if (LeagueSession.instance.evo.isLeague)
        {
            this.refreshForLeague();
        }
        else
        {
            this.refreshForCup();
        }
    }

    private void refreshForLeague()
    {
        base.transform.Find("Panel/knockout").gameObject.SetActive(false);
        List<TeamStatusVO> sortedTeams = StatisticsUtil.getSortedTeams(LeagueSession.instance.evo.leagueIndex);
        // Finds the player's team in the sorted standings; the loop below then takes up to two
        // teams on each side of it.
        int index = sortedTeams.FindIndex(p => p.id == CookieForLeague.currentLeagueData.myTeam);
        List<TeamStatusVO> list = new List<TeamStatusVO>();
        // The bounds check drops positions that fall off either end, so the list can hold fewer
        // than five teams at this point.
        for (int i = index - 2; i <= (index + 2); i++)
        {
            if ((i >= 0) && (i < sortedTeams.Count))
            {
                list.Add(sortedTeams[i]);
            }
        }
        // Tops the window up to five teams. With 20 teams and the player first, the first loop
        // adds indices 0 to 2, and this loop adds 3 and then 4. With the player last, it adds 17
        // to 19 and then inserts 16 and 15 above. It assumes the standings hold at least five
        // teams.
        while (list.Count < 5)
        {
            // Both ends are looked up again on each pass because every Add or Insert moves one of
            // them.
            int aboveIndex = sortedTeams.IndexOf(list[0]) - 1;
            int belowIndex = sortedTeams.IndexOf(list[list.Count - 1]) + 1;
            // Appends below while there is a team below, and inserts above once the last team is in.
            if (belowIndex < sortedTeams.Count)
            {
                list.Add(sortedTeams[belowIndex]);
            }
            else
            {
                list.Insert(0, sortedTeams[aboveIndex]);
            }
        }
        // Hands the five-team window to the child SimpleVList for display.
        base.GetComponentInChildren<SimpleVList>().dataProvider = DataProviderUtil.getDataProvier(list);
        // The title names the round just played, which is the stored round minus one.
        base.transform.Find("Panel/top/Text").GetComponent<UnityEngine.UI.Text>().text = LeagueSession.instance.evo.getName(CookieForLeague.currentLeagueData.round - 1);
        string scorerOrderText = "N/A";
        string assistOrderText = "N/A";
        // A rank of zero or less is shown as N/A.
        int scorerOrder = StatisticsUtil.scorerOrder;
        if (scorerOrder > 0)
        {
            scorerOrderText = scorerOrder.ToString();
        }
        int assistOrder = StatisticsUtil.assistOrder;
        if (assistOrder > 0)
        {
            assistOrderText = assistOrder.ToString();
        }
        base.transform.Find("Panel/bottom/goal/Text").GetComponent<UnityEngine.UI.Text>().text = LM.getText("goals") + ":" + CookieForLeague.currentLeagueData.playerGoals;
        base.transform.Find("Panel/bottom/goal/Text2").GetComponent<UnityEngine.UI.Text>().text = LM.getText("order") + ":" + scorerOrderText;
        base.transform.Find("Panel/bottom/assist/Text").GetComponent<UnityEngine.UI.Text>().text = LM.getText("assist") + ":" + CookieForLeague.currentLeagueData.playerAssists;
        base.transform.Find("Panel/bottom/assist/Text2").GetComponent<UnityEngine.UI.Text>().text = LM.getText("order") + ":" + assistOrderText;
    }

    private void refreshForCup()
    {
        CupStatusVO cupStatusVO = CupSimulator.getCupStatusVO(LeagueSession.instance.evo.cupID);
        int myTeamByCup = CupSimulator.getMyTeamByCup(cupStatusVO);
        int teamGroup = CupSimulator.getTeamGroup(myTeamByCup, cupStatusVO);
        base.transform.Find("Panel/top/Text").GetComponent<UnityEngine.UI.Text>().text = LeagueSession.instance.evo.getName(cupStatusVO.round - 1);
        // Stays in group-stage layout up to one round past the last group round, because the
        // stored round has already moved on after a match. With 3 group rounds, rounds 1 to 4 show
        // the group table.
        if (cupStatusVO.round <= (cupStatusVO.info.totalRoundsInGroupStage + 1))
        {
            List<TeamStatusVO> groupStageTeams = CupSimulator.getGroupStageTeams(teamGroup, cupStatusVO, true);
            base.GetComponentInChildren<SimpleVList>().dataProvider = DataProviderUtil.getDataProvier(groupStageTeams);
            base.transform.Find("Panel/title").gameObject.SetActive(true);
            base.transform.Find("Panel/list").gameObject.SetActive(true);
            base.transform.Find("Panel/knockout").gameObject.SetActive(false);
            // The title shows the localized group label built from the player's group name.
            base.transform.Find("Panel/title/info/Text").GetComponent<UnityEngine.UI.Text>().text = LM.getText("group_", CupSimulator.getTeamGroupName(myTeamByCup, cupStatusVO));
        }
        else
        {
            base.transform.Find("Panel/title").gameObject.SetActive(false);
            base.transform.Find("Panel/list").gameObject.SetActive(false);
            base.transform.Find("Panel/knockout").gameObject.SetActive(true);
            Transform knockoutPanel = base.transform.Find("Panel/knockout/Panel");
            // Gets the aggregate score of the tie just played (round minus one) between the
            // session's two teams.
            MatchResult matchResult = CupSimulator.getAggMatchResult(LeagueSession.instance.evo.team1, LeagueSession.instance.evo.team2, cupStatusVO.round - 1, cupStatusVO);
            knockoutPanel.Find("t1").GetComponentInChildren<UnityEngine.UI.Text>().text = TeamsConfigProxy.instance.getTeamVOByID(LeagueSession.instance.evo.team1).name + " (" + matchResult.team1Goals + ")";
            knockoutPanel.Find("t2").GetComponentInChildren<UnityEngine.UI.Text>().text = TeamsConfigProxy.instance.getTeamVOByID(LeagueSession.instance.evo.team2).name + " (" + matchResult.team2Goals + ")";
            int knockoutResultOf2Teams = CupSimulator.getKnockoutResultOf2Teams(LeagueSession.instance.evo.team1, LeagueSession.instance.evo.team2, cupStatusVO.round - 1, cupStatusVO, true);
            // A result of -1 means team1 goes through; any other value picks team2.
            int winnerID = (knockoutResultOf2Teams == -1) ? LeagueSession.instance.evo.team1 : LeagueSession.instance.evo.team2;
            knockoutPanel.Find("t3").GetComponentInChildren<UnityEngine.UI.Text>().text = TeamsConfigProxy.instance.getTeamVOByID(winnerID).name;
            // Scrolling stays off unless one of the branches below has a follow-up fixture to
            // reveal.
            base.transform.Find("Panel/knockout").GetComponent<UnityEngine.UI.ScrollRect>().enabled = false;
            EncounterVO nextEncounter = CupEncounterUtil.getNextEncounter(myTeamByCup, cupStatusVO);
            // If isFirstRoundInKnouts rejects the current round, the winner slot shows "?" and
            // both bracket lines stay grey.
            if (!CupSimulator.isFirstRoundInKnouts(cupStatusVO.round, cupStatusVO))
            {
                knockoutPanel.Find("t3").GetComponentInChildren<UnityEngine.UI.Text>().text = "?";
                this.setEnableLine(0);
            }
            else
            {
                // Highlights the bracket line leading from the winner's slot.
                this.setEnableLine(winnerID == LeagueSession.instance.evo.team1 ? 1 : 2);
                // The player's team won and has another fixture. After a 1 second delay the
                // bracket scrolls right over 0.8 seconds to show the next opponent. Text2 is faded
                // out at once and Text3 fades in, so the heading appears to move with the scroll.
                if ((nextEncounter != null) && (winnerID == myTeamByCup))
                {
                    base.transform.Find("Panel/knockout").GetComponent<UnityEngine.UI.ScrollRect>().enabled = true;
                    // The next opponent is whichever side of the encounter is not the player's
                    // team.
                    knockoutPanel.Find("t4").GetComponentInChildren<UnityEngine.UI.Text>().text = TeamsConfigProxy.instance.getTeamVOByID((nextEncounter.team1 == myTeamByCup) ? nextEncounter.team2 : nextEncounter.team1).name;
                    ScrollRect S = base.transform.Find("Panel/knockout").GetComponent<ScrollRect>();
                    S.horizontal = true;
                    S.vertical = false;
                    DOTween.To(() => S.horizontalNormalizedPosition, p => S.horizontalNormalizedPosition = p, 1f, 0.8f).SetDelay(1f);
                    knockoutPanel.Find("Text2").GetComponent<UnityEngine.UI.Text>().DOFade(0f, 0.01f).SetDelay(0f);
                    knockoutPanel.Find("Text3").GetComponent<UnityEngine.UI.Text>().DOFade(1f, 0.5f).SetDelay(1f);
                }
                else if ((nextEncounter != null) && (winnerID != myTeamByCup))
                {
                    Transform thirdPlacePanel = knockoutPanel.Find("third");
                    base.transform.Find("Panel/knockout").GetComponent<UnityEngine.UI.ScrollRect>().enabled = true;
                    ScrollRect S = base.transform.Find("Panel/knockout").GetComponent<ScrollRect>();
                    S.horizontal = false;
                    S.vertical = true;
                    DOTween.To(() => S.verticalNormalizedPosition, p => S.verticalNormalizedPosition = p, 0f, 0.8f).SetDelay(1f);
                    thirdPlacePanel.Find("t1").GetComponentInChildren<UnityEngine.UI.Text>().text = TeamsConfigProxy.instance.getTeamVOByID(nextEncounter.team1).name;
                    thirdPlacePanel.Find("t2").GetComponentInChildren<UnityEngine.UI.Text>().text = TeamsConfigProxy.instance.getTeamVOByID(nextEncounter.team2).name;
                    thirdPlacePanel.Find("t3").GetComponentInChildren<UnityEngine.UI.Text>().text = "?";
                    thirdPlacePanel.Find("Text1").GetComponent<UnityEngine.UI.Text>().text = CupSimulator.getRoundName(cupStatusVO, cupStatusVO.round, true);
                    thirdPlacePanel.Find("Text2").GetComponent<UnityEngine.UI.Text>().text = CupSimulator.getOrderName(3);
                }
            }
            // Text1 names the round just played and Text2 the upcoming round. When the two names
            // match, Text2 moves on one more round.
            knockoutPanel.Find("Text1").GetComponent<UnityEngine.UI.Text>().text = CupSimulator.getRoundName(cupStatusVO, cupStatusVO.round - 1, true);
            knockoutPanel.Find("Text2").GetComponent<UnityEngine.UI.Text>().text = CupSimulator.getRoundName(cupStatusVO, cupStatusVO.round, true);
            if (knockoutPanel.Find("Text1").GetComponent<UnityEngine.UI.Text>().text == knockoutPanel.Find("Text2").GetComponent<UnityEngine.UI.Text>().text)
            {
                knockoutPanel.Find("Text2").GetComponent<UnityEngine.UI.Text>().text = CupSimulator.getRoundName(cupStatusVO, cupStatusVO.round + 1, true);
            }
            // In the second-to-last round of a cup with a third-place match, the heading also
            // jumps one round ahead. With 6 total rounds, round 5 shows round 6's name.
            if (cupStatusVO.info.have3rdMatch && (cupStatusVO.round == (cupStatusVO.info.totalRounds - 1)))
            {
                knockoutPanel.Find("Text2").GetComponent<UnityEngine.UI.Text>().text = CupSimulator.getRoundName(cupStatusVO, cupStatusVO.round + 1, true);
            }
            // Text3 copies Text2's final value so that the fade swap in the winning branch shows
            // the same heading.
            knockoutPanel.Find("Text3").GetComponent<UnityEngine.UI.Text>().text = knockoutPanel.Find("Text2").GetComponent<UnityEngine.UI.Text>().text;
        }
        string scorerOrderText = "N/A";
        string assistOrderText = "N/A";
        // Cup ranks are looked up per cup and team, unlike the league ranks, which come from
        // StatisticsUtil.
        int scorerOrder = CupSimulator.scorerOrder(cupStatusVO.cupID, myTeamByCup);
        if (scorerOrder > 0)
        {
            scorerOrderText = scorerOrder.ToString();
        }
        int assistOrder = CupSimulator.assistOrder(cupStatusVO.cupID, myTeamByCup);
        if (assistOrder > 0)
        {
            assistOrderText = assistOrder.ToString();
        }
        base.transform.Find("Panel/bottom/goal/Text").GetComponent<UnityEngine.UI.Text>().text = LM.getText("goals") + ":" + cupStatusVO.playerGoals;
        base.transform.Find("Panel/bottom/goal/Text2").GetComponent<UnityEngine.UI.Text>().text = LM.getText("order") + ":" + scorerOrderText;
        base.transform.Find("Panel/bottom/assist/Text").GetComponent<UnityEngine.UI.Text>().text = LM.getText("assist") + ":" + cupStatusVO.playerAssists;
        base.transform.Find("Panel/bottom/assist/Text2").GetComponent<UnityEngine.UI.Text>().text = LM.getText("order") + ":" + assistOrderText;
    }

    /// <summary>
    /// A dex of 1 highlights line1 and slot t1, 2 highlights line2 and slot t2, and any other value
    /// greys both lines. Slot t3 turns white in both winning cases.
    /// </summary>
    private void setEnableLine(int dex)
    {
        GameObject line1 = base.transform.Find("Panel/knockout/Panel/line1").gameObject;
        GameObject line2 = base.transform.Find("Panel/knockout/Panel/line2").gameObject;
        if (dex == 1)
        {
            this.setLineColor(line1, UnityEngine.Color.white);
            this.setLineColor(line2, UnityEngine.Color.gray);
            // Moving the line to the last sibling makes uGUI draw it on top, so the white line
            // covers the grey one where they overlap.
            line1.transform.SetSiblingIndex(line1.transform.parent.childCount - 1);
            base.transform.Find("Panel/knockout/Panel/t1").GetComponent<UnityEngine.UI.Image>().color = UnityEngine.Color.white;
            base.transform.Find("Panel/knockout/Panel/t3").GetComponent<UnityEngine.UI.Image>().color = UnityEngine.Color.white;
        }
        else if (dex == 2)
        {
            this.setLineColor(line2, UnityEngine.Color.white);
            this.setLineColor(line1, UnityEngine.Color.gray);
            // Uses line1's parent for the count, so both lines must share the same parent.
            line2.transform.SetSiblingIndex(line1.transform.parent.childCount - 1);
            base.transform.Find("Panel/knockout/Panel/t2").GetComponent<UnityEngine.UI.Image>().color = UnityEngine.Color.white;
            base.transform.Find("Panel/knockout/Panel/t3").GetComponent<UnityEngine.UI.Image>().color = UnityEngine.Color.white;
        }
        else
        {
            this.setLineColor(line1, UnityEngine.Color.gray);
            this.setLineColor(line2, UnityEngine.Color.gray);
        }
    }

    private void setLineColor(GameObject line, UnityEngine.Color c)
    {
        // Recolours every Image on the line object and its children; by default
        // GetComponentsInChildren skips inactive children.
        Image[] images = line.GetComponentsInChildren<Image>();
        for (int i = 0; i < images.Length; i++)
        {
            images[i].color = c;
        }
    }

    private void nextStep()
    {
        // Opens skill assignment only when skill points are available and the skills are not yet
        // full; otherwise it returns to the league main view.
        if ((StatisticsUtil.enableSkills > 0) && !StatisticsUtil.isSKillFull)
        {
            AssignSkillView.create();
        }
        else
        {
            LeagueMainView.create();
        }
    }

    private void OnDestroy()
    {
        instance = null;
    }

    public void close()
    {
        if (!this._hiding)
        {
            this._hiding = true;
            LeagueStatusVO currentLeagueData = CookieForLeague.currentLeagueData;
            // Unlocks the achievement after the first round of the first season (a season value of
            // 1 or lower).
            if ((currentLeagueData.season <= 1) && (currentLeagueData.round == 1))
            {
                AchievementUtil.unlock("ACHIEVEMENT_ID_PLACEHOLDER");
            }
            base.GetComponentInChildren<UIZoomEffect>().hide(true);
            // The slide effect is optional on this prefab, so it is checked before hide is called.
            if (base.GetComponentInChildren<UISlideEffect>() != null)
            {
                base.GetComponentInChildren<UISlideEffect>().hide(false);
            }
            // The next view opens after 0.8 seconds, which leaves time for the hide effects to
            // play first.
            DelayCall.call(p => this.nextStep(), 0.8f, null);
            // No interstitial ad is shown on round 1 or when the session has flagged an award ad.
            if ((LeagueSession.instance != null) && !LeagueSession.instance.showAwardAD && (currentLeagueData.round != 1))
            {
                // Shows an ad if at least 3 weeks have passed since the last one, or more than
                // 1800 seconds (30 minutes). For example, week 10 with the last ad in week 7
                // qualifies.
                bool threeWeeksSinceAd = (currentLeagueData.totalWeeks - ADManager.lastShowRound) >= 3;
                if (threeWeeksSinceAd || ((ADManager.instance.nowSeconds - ADManager.lastShowTime) > 1800.0))
                {
                    ADManager.instance.showFullAD();
                }
            }
            LeagueSession.instance.slidingUI();
        }
    }
}
