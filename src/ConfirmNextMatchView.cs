using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The next match (the league session's evo) before kick-off: start plays it, out of energy
/// opens the energy shop instead; back returns to the screen index names (0: the hub).
/// </summary>
public class ConfirmNextMatchView : MonoBehaviour
{
	public int index;

	public static ConfirmNextMatchView create(int index)
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/ConfirmNextMatchView");
		GameObject go = GameObject.Instantiate(prefab);
		ConfirmNextMatchView view = go.GetComponent<ConfirmNextMatchView>();
		view.index = index;
		return view;
	}

	void Start()
	{
		EncounterVO evo = LeagueSession.instance.evo;
		transform.Find("Panel/team1Txt").GetComponent<Text>().text = TeamsConfigProxy.instance.getTeamVOByID(evo.team1).name;
		transform.Find("Panel/team2Txt").GetComponent<Text>().text = TeamsConfigProxy.instance.getTeamVOByID(evo.team2).name;
	}

	public void onStart()
	{
		if (EnergyControler.instance.currentEnergy <= 0 && !CookieForLeague.currentLeagueData.haveNoLimitEnergyItem)
		{
			AddEnergyView.create();
			return;
		}
		new StartMatchCommand().excute();
		LeagueSession.instance.onEnergyChange();
		MatchSimulateView.create(LeagueSession.instance.evo);
		Destroy(gameObject);
	}

	public void onBack()
	{
		Destroy(gameObject);
		if (index == 0)
		{
			LeagueMainView.create();
		}
	}
}
