/*
 * Fills one leaderboard row from a TeamStatusVO, choosing the cup or league layout by whether
 * leagueIndex is set. Both paths write rank, team nick, games played, wins, draws, losses and
 * points, and tint the row green for the player's team. They differ in where the rank and the
 * player's team come from: the cup path uses row position and the cup simulator, the league path
 * uses StatisticsUtil and the saved league data.
 */
using UnityEngine;

public class SimpleLeaderBoardRender : ARender
{
    protected override void refreshView()
    {
        base.refreshView();
        TeamStatusVO vo = this.data as TeamStatusVO;
        // A null or empty leagueIndex marks a cup entry.
        if (!string.IsNullOrEmpty(vo.leagueIndex))
        {
            this.refreshViewForLeague();
        }
        else
        {
            this.refreshViewForCup();
        }
    }

    private void refreshViewForCup()
    {
        base.refreshView();
        TeamStatusVO vo = this.data as TeamStatusVO;
        CupStatusVO cupStatus = CupSimulator.getCupStatusVO(vo.cupID);
        int myTeamByCup = CupSimulator.getMyTeamByCup(cupStatus);
        // The rank here is the row position (renderOrder is zero-based), so it is only correct
        // when the data list is already in standings order.
        base.transform.Find("Panel/info/orderTxt").GetComponent<UnityEngine.UI.Text>().text = (this.renderOrder + 1).ToString();
        base.transform.Find("Panel/info/nameTxt").GetComponent<UnityEngine.UI.Text>().text = TeamsConfigProxy.instance.getTeamVOByID(vo.id).nick;
        int totalRounds = cupStatus.info.totalRounds;
        // Games played is the round counter minus one, capped at the cup's total rounds. With 6
        // rounds, round 4 shows 3, and round 9 still shows 6.
        base.transform.Find("Panel/pTxt").GetComponent<UnityEngine.UI.Text>().text = Mathf.Min(totalRounds, cupStatus.round - 1).ToString();
        base.transform.Find("Panel/wTxt").GetComponent<UnityEngine.UI.Text>().text = vo.win.ToString();
        base.transform.Find("Panel/dTxt").GetComponent<UnityEngine.UI.Text>().text = vo.draw.ToString();
        base.transform.Find("Panel/lTxt").GetComponent<UnityEngine.UI.Text>().text = vo.lose.ToString();
        base.transform.Find("Panel/ptsTxt").GetComponent<UnityEngine.UI.Text>().text = vo.points.ToString();
        // The green tint marks the player's team; every other row is reset to white, so a reused
        // row does not keep an old highlight.
        base.transform.Find("Panel").GetComponent<UnityEngine.UI.Image>().color = vo.id == myTeamByCup ? new Color(0.18039216f, 0.9137255f, 0f, 1f) : UnityEngine.Color.white;
    }

    protected void refreshViewForLeague()
    {
        base.refreshView();
        LeagueStatusVO currentLeagueData = CookieForLeague.currentLeagueData;
        TeamStatusVO vo = this.data as TeamStatusVO;
        // Unlike the cup path, the league rank comes from StatisticsUtil and not from the row's
        // position.
        base.transform.Find("Panel/info/orderTxt").GetComponent<UnityEngine.UI.Text>().text = StatisticsUtil.getTeamOrder(vo.id, null).ToString();
        base.transform.Find("Panel/info/nameTxt").GetComponent<UnityEngine.UI.Text>().text = TeamsConfigProxy.instance.getTeamVOByID(vo.id).nick;
        int totalRounds = LeagueConfProxy.instance.getLeagueVOByIndex(vo.leagueIndex).totalRounds;
        // Uses the same round-minus-one cap as the cup path, but reads the round from the saved
        // league data.
        base.transform.Find("Panel/pTxt").GetComponent<UnityEngine.UI.Text>().text = Mathf.Min(totalRounds, currentLeagueData.round - 1).ToString();
        base.transform.Find("Panel/wTxt").GetComponent<UnityEngine.UI.Text>().text = vo.win.ToString();
        base.transform.Find("Panel/dTxt").GetComponent<UnityEngine.UI.Text>().text = vo.draw.ToString();
        base.transform.Find("Panel/lTxt").GetComponent<UnityEngine.UI.Text>().text = vo.lose.ToString();
        base.transform.Find("Panel/ptsTxt").GetComponent<UnityEngine.UI.Text>().text = vo.points.ToString();
        base.transform.Find("Panel").GetComponent<UnityEngine.UI.Image>().color = vo.id == currentLeagueData.myTeam ? new Color(0.18039216f, 0.9137255f, 0f, 1f) : UnityEngine.Color.white;
    }
}
