/*
 * Shows a popup with one team's standing in either a league or a cup. create instantiates the
 * prefab and stores the ids, then Start fills the text rows. A non-empty leagueIndex selects the
 * league branch, which reads CookieForLeague and StatisticsUtil. Otherwise cupID selects the cup
 * branch, which reads CupSimulator. Both branches use the same helpers, which tally results and
 * goals from the team's round records and format its top scorer and assister. close plays a click
 * sound and destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeamInfoView : MonoBehaviour
{
	string leagueIndex;
	int cupID;
	int teamID;
	public Text nameTxt;
	public Text r1;
	public Text r2;
	public Text r3;
	public Text r4;
    public Text r5;

	/// <summary>
	/// The fields are assigned straight after Instantiate, before Unity calls Start, so Start sees
	/// them. Pass a null or empty leagueIndex to get the cup view.
	/// </summary>
	public static TeamInfoView create(int teamID, string leagueIndex, int cupID)
	{
		var pre = Resources.Load<GameObject>("ui/league/TeamInfoView");
		var go = Object.Instantiate(pre);
		var view = go.GetComponent<TeamInfoView>();
		view.leagueIndex = leagueIndex;
		view.cupID = cupID;
		view.teamID = teamID;
		return view;
	}
		
	// Use this for initialization
	void Start ()
	{
		var currentLeague = CookieForLeague.currentLeagueData;
		var tvo = TeamsConfigProxy.instance.getTeamVOByID(teamID);
		var star = TeamsConfigProxy.instance.getTeamVOByID(teamID).star;
	    GetComponentInChildren<TeamStarBar>().star = star;

		if (! string.IsNullOrEmpty(leagueIndex))
		{
			transform.Find("Panel/cup").gameObject.SetActive(false);
			nameTxt.text = tvo.name +" - " + LeagueConfProxy.instance.getLeagueVOByIndex(leagueIndex).name;
			var tsv = currentLeague.teamsStatus[leagueIndex].Find(p =>p.id == teamID);
			// Rounds played is round - 1 capped at totalRounds. For example, round 5 shows 4, and
			// round 40 in a 38-round league shows 38.
			r1.text = LM.getText("orderAndPoints_", StatisticsUtil.getTeamOrder(teamID), tsv.points, Mathf.Min(LeagueConfProxy.instance.getLeagueVOByIndex(leagueIndex).totalRounds, currentLeague.round - 1));
			r2.text = LM.getText("winDrawLose_", getWinDrawLose(tsv));
			r3.text = getTopScorer(leagueIndex);
			r4.text = getTopAssister(leagueIndex);
            r5.text = getBall(tsv);

		}
		else
		{
			transform.Find("Panel/cup").gameObject.SetActive(true);
			transform.Find("Panel/cup").GetComponentInChildren<Text>().text = CupConfProxy.instance.getCupVO(cupID).name;
			nameTxt.text = tvo.name;
			var cup = CupSimulator.getCupStatusVO(cupID);


			var tsv = cup.teamsStatus.Find(p =>p.id == teamID);
     	

			// The order-and-points row is shown only while the cup is in its group-stage rounds.
			r1.transform.parent.gameObject.SetActive(cup.round <= cup.info.totalRoundsInGroupStage);
			r1.text = LM.getText("orderAndPoints_",  CupSimulator.getTeamOrderInGroupStage(teamID, cup), tsv.points, Mathf.Min(cup.info.totalRounds, cup.round - 1));
			r2.text = LM.getText("winDrawLose_", getWinDrawLose(tsv));
			r3.text = getTopScorer(cupID);
			r4.text = getTopAssister(cupID);
			r5.text = getBall(tsv);
		}
	}

	/// <summary>
	/// 获取进球、失球及净胜球
	/// </summary>
	string getBall(TeamStatusVO tsv)
	{
		// Sums both sides over every round record. For example, records 2-1 and 0-3 give 2 scored,
		// 4 conceded and a difference of -2.
		var goals = 0 ;
		var goalsAgainst = 0 ;
		tsv.simpleRoundRecords.ForEach(p=>{
			goals += p.myTeamGoals;
			goalsAgainst += p.opponentGoals;
		});
	    return LM.getText("goalAndcleansheet_", goals, goalsAgainst, goals - goalsAgainst);
	}


	string getTopScorer(string leagueIndex)
	{
		var top = StatisticsUtil.getTopScores(leagueIndex);
		// The rank shown is the team's first entry in the top-scorer list plus one. With no entry,
		// placeholders are used instead. In both cases each "|" in the localized text becomes a
		// line break.
		var index = top.FindIndex(p=>p.team == teamID);
		if ( index < 0 )
		{
			var emptyMsg = LM.getText( "topScorerForTeam", "N/A", "0", "N/A");
			emptyMsg = emptyMsg.Replace("|", "\n");
			return emptyMsg;
		}
		var ps = top[index];
		var msg = LM.getText( "topScorerForTeam", ps.name, ps.goals, index+1);
		msg = msg.Replace("|", "\n");
		return msg;
	}

	/// <summary>
	/// Same as the league version, but the ranking comes from CupSimulator.
	/// </summary>
	string getTopScorer(int cupID)
	{
		var top =  CupSimulator.getTopScores(cupID);
		var index = top.FindIndex(p=>p.team == teamID);
		if ( index < 0 )
		{
			var emptyMsg = LM.getText( "topScorerForTeam", "N/A", "0", "N/A");
			emptyMsg = emptyMsg.Replace("|", "\n");
			return emptyMsg;
		}
		var ps = top[index];
		var msg = LM.getText( "topScorerForTeam", ps.name, ps.goals, index + 1);
		msg = msg.Replace("|", "\n");
		return msg;
	}

	/// <summary>
	/// Ranks the team's first entry in the assist list the same way the scorer helpers do, with the
	/// same placeholders and line breaks.
	/// </summary>
	string getTopAssister(string leagueIndex)
	{
		var top = StatisticsUtil.getTopAssister(leagueIndex);
		var index = top.FindIndex(p=>p.team == teamID);
		if ( index < 0 )
		{
			var emptyMsg = LM.getText( "topAssistForTeam", "N/A", "0", "N/A");
			emptyMsg = emptyMsg.Replace("|", "\n");
			return emptyMsg;
		}
		var ps = top[index];
		var msg = LM.getText( "topAssistForTeam", ps.name, ps.assits, index+1);
		msg = msg.Replace("|", "\n");
		return msg;
	}

	string getTopAssister(int cupID)
	{
		var top =  CupSimulator.getTopAssisters(cupID);
		var index = top.FindIndex(p=>p.team == teamID);
		if ( index < 0 )
		{
			var emptyMsg = LM.getText( "topAssistForTeam", "N/A", "0", "N/A");
			emptyMsg = emptyMsg.Replace("|", "\n");
			return emptyMsg;
		}
		var ps = top[index];
		var msg = LM.getText( "topAssistForTeam", ps.name, ps.assits, index + 1);
		msg = msg.Replace("|", "\n");
		return msg;
	}

	/// <summary>
	/// Counts each record by comparing goals and returns win/draw/lose. For example, 2-0, 1-1, 1-1
	/// and 0-3 give "1/2/1".
	/// </summary>
	string getWinDrawLose(TeamStatusVO tsv)
	{
		var win = 0;
		var lose = 0;
		var draw = 0;
		tsv.simpleRoundRecords.ForEach(p=> { 
			if ( p.myTeamGoals > p.opponentGoals)
				win ++;
			else if ( p.myTeamGoals < p.opponentGoals)
				lose ++;
			else 
				draw ++;
		});
		return win + "/" + draw + "/" + lose;



	}
	public void close()
	{
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		Destroy(gameObject);
	}


}
