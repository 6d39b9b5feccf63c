using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The first contract offers (ContractRender rows, marked green when tapped): the clubs that take a
/// new player, each offer made by ContractGenerator for the club's league. OK makes the career in
/// the slot at the club tapped (WorldSimulator.initLeague, then the cups) and opens the hub; back
/// goes to the nation.
/// </summary>
public class ChooseFirstContractView : MonoBehaviour
{
	/// <summary>As many offers as AddTeamInvitationCommand makes at the fewest.</summary>
	const int OFFER_NUM = 5;
	/// <summary>A new player's level (ExpUtil: level 1 at 0 exp).</summary>
	const int NEW_PLAYER_LEVEL = 1;

	private int _slot;
	private int _nation;
	private string _name;
	private PendingContractVO _chosen;

	public static ChooseFirstContractView create(int slot, int nation, string name)
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/ChooseFirstContractView");
		GameObject go = GameObject.Instantiate(prefab);
		ChooseFirstContractView view = go.GetComponent<ChooseFirstContractView>();
		view._slot = slot;
		view._nation = nation;
		view._name = name;
		return view;
	}

	void Start()
	{
		// The most demanding clubs whose level a new player reaches, as AddTeamInvitationCommand
		// picks among the most demanding ones.
		List<PendingContractVO> offers = TeamsConfigProxy.instance.teamList.FindAll(t => t.needPlayerLevel <= NEW_PLAYER_LEVEL)
			.OrderByDescending(t => t.needPlayerLevel).Take(OFFER_NUM).Select(t =>
			{
				PendingContractVO pvo = new PendingContractVO();
				pvo.team = t.id;
				pvo.contract = new ContractGenerator().generate(t.id, t.initLeagueIndex);
				return pvo;
			}).ToList();
		GetComponentInChildren<SimpleVList>().dataProvider = DataProviderUtil.getDataProvier(offers);
	}

	public void onChooseContract(PendingContractVO pvo)
	{
		_chosen = pvo;
		// The row tapped marks itself green after this; the others lose their mark.
		Array.ForEach(GetComponentsInChildren<ContractRender>(), r => r.GetComponent<Image>().color = Color.white);
	}

	public void onOk()
	{
		if (_chosen == null)
		{
			SoundManager.playSound(SoundManager.instance.academyLoseSound);
			return;
		}
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		// As the dev scripts start a career (TestLeagueAndCup): the slot holds it, then the cups.
		WorldSimulator.initLeague(_slot, _chosen.team, _nation, _name);
		CookieForLeague.setCurrentLeauge(_slot);
		CupSimulator.initCup();
		CookieForLeague.saveCurrentLeague(true);
		Destroy(gameObject);
		LeagueMainView.create();
	}

	public void onBack()
	{
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		ChooseNationView.create(_slot);
		Destroy(gameObject);
	}
}
