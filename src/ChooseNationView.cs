using UnityEngine;

/// <summary>
/// Picks the player's nation (NationRender rows); its national team, with the same id, becomes
/// the player's national team.
/// </summary>
public class ChooseNationView : MonoBehaviour
{
	public void onSelectTeam(NationVO vo)
	{
		LeagueStatusVO lvo = CookieForLeague.currentLeagueData;
		lvo.myNation = vo.id;
		lvo.myNationalTeam = vo.id;
	}
}
