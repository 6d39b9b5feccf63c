/*
 * Writes one highlight line with the team name and the player's goals, assists or both, from a
 * PlayerGoalAndAssitData.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHighLightsRender : ARender
{
	private void Start()
	{
		PlayerGoalAndAssitData vo = data as PlayerGoalAndAssitData;
		
		transform.Find("icon").gameObject.SetActive(false);
		// Both counts above 0 use "playerGA_ga" and goals alone use "playerGA_g". Everything else
		// uses the assists text, including when both counts are 0.
		if (vo.goals > 0 && vo.assist > 0)
		{
			transform.Find("Text").GetComponent<Text>().text = TeamsConfigProxy.instance.getTeamVOByID(vo.team).name + "   " + LM.getText("playerGA_ga", vo.name, vo.goals, vo.assist);
		}
		else if (vo.goals > 0)
		{
			transform.Find("Text").GetComponent<Text>().text = TeamsConfigProxy.instance.getTeamVOByID(vo.team).name + "   " + LM.getText("playerGA_g", vo.name, vo.goals);
		}
		else
		{
			transform.Find("Text").GetComponent<Text>().text = TeamsConfigProxy.instance.getTeamVOByID(vo.team).name + "   " + LM.getText("playerGA_a", vo.name, vo.assist);
		}
	}
}
