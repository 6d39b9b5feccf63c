using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The kits of the next match's two teams on the hub.
/// </summary>
public class LeagueKitsView : MonoBehaviour
{
	public void setKit()
	{
		LeagueStatusVO lvo = CookieForLeague.currentLeagueData;
		EncounterVO vo = AllEncounterUtil.getEncounterVO(lvo.myTeam, lvo.round, lvo.myTeamStatus.leagueIndex);
		transform.Find("t1").GetComponent<Image>().sprite = Resources.Load<Sprite>("kits/" + kitOf(vo.team1));
		transform.Find("t2").GetComponent<Image>().sprite = Resources.Load<Sprite>("kits/" + kitOf(vo.team2));
	}

	/// <summary>
	/// The player's club wears the custom kit when one is set (above zero).
	/// </summary>
	private int kitOf(int team)
	{
		LeagueStatusVO lvo = CookieForLeague.currentLeagueData;
		if (team == lvo.myTeam && lvo.customTeamVO.kit > 0)
		{
			return lvo.customTeamVO.kit;
		}
		return TeamsConfigProxy.instance.getTeamVOByID(team).kit;
	}
}
