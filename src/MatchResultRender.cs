using UnityEngine.UI;

/// <summary>
/// One row of AllMatchResultView: a MatchResult's two teams and the score.
/// </summary>
public class MatchResultRender : ARender
{
	protected override void refreshView()
	{
		MatchResult r = data as MatchResult;
		transform.Find("Panel/team1Txt").GetComponent<Text>().text = TeamsConfigProxy.instance.getTeamVOByID(r.team1).name;
		transform.Find("Panel/scoreTxt").GetComponent<Text>().text = r.team1Goals + " : " + r.team2Goals;
		transform.Find("Panel/team2Txt").GetComponent<Text>().text = TeamsConfigProxy.instance.getTeamVOByID(r.team2).name;
	}
}
