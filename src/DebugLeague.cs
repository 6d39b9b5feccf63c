/*
 * Debug buttons for a running league that add coins, experience or gems, call the energy
 * controller, set a flag, and skip matches one at a time or continuously.
 */
using UnityEngine;
using System.Collections;

public class DebugLeague : MonoBehaviour
{
	public MailHint mhint;

	bool _destroyed;
	Coroutine _skipAllCor;

	public void debugSkipMarch()
	{
		// Does nothing while a round-end handler, stage loading or a no-match round skip is in
		// progress, so repeated calls cannot overlap a running round.
		if (HandleEndOfLeagueRoundThread.instance != null)
		{
			return;
		}
		if (StageLoading.instance != null)
		{
			return;
		}
		if (SkipNoMeRound.instance != null)
		{
			return;
		}

		LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
		// When the league and all cups are over but the final award is unclaimed, the contract
		// result view is shown instead of a simulation.
		if (statusVO.isAllSeasonEnd && CupSimulator.isAllCupEnd
		    && !statusVO.finalAwardGot)
		{
			ContractResultView.create (statusVO.myContract);
			return;
		}

		AsynLoadingView.create ();
		bool success = GetComponent<SkipMatchComp> ().simNextMatch (() =>
		{
			new SimulateNoMeCupsBeforeRoundCommand ().excute (false);
			GetComponent<LeagueMainView> ().refreshView ();
			AsynLoadingView.close ();
		});
		if (!success)
		{
			Debug.LogWarning ("too fast");
		}
	}

	public void debugAddCoin()
	{
		CoinUtil.changeCoin (100);
	}

	public void debugSkipAllMarch()
	{
		// The same button starts and stops the continuous skip.
		if (_skipAllCor != null)
		{
			StopCoroutine (_skipAllCor);
			_skipAllCor = null;
			return;
		}

		_skipAllCor = StartCoroutine (skipAllMarchTick ());
	}

	IEnumerator skipAllMarchTick()
	{
		while (true)
		{
			yield return null;

			LeagueStatusVO vo = CookieForLeague.currentLeagueData;
			if (vo == null)
			{
				_skipAllCor = null;
				yield break;
			}

			// Calls debugSkipMarch once a frame, and those calls return early while a round is in
			// progress. The loop ends once the round passes the league's total or no save is
			// loaded.
			if (vo.round > totalRounds)
			{
				_skipAllCor = null; 
				yield break;
			}

			debugSkipMarch ();
		}
	}

	int totalRounds
	{
		get
		{
			LeagueStatusVO s = CookieForLeague.currentLeagueData;
			return LeagueConfProxy.instance.getLeagueVOByIndex (s.myTeamStatus.leagueIndex).totalRounds;
		}
	}

	public void showContracts()
	{
		InitApplication.isBrzil=true;
	}

	public void onAddExp()
	{
		ExpUtil.addExp (500);
	}

	public void onAddGem()
	{
		GemsUtil.changeGems (100);
	}

	public void onAddEnergy()
	{
		EnergyControler.instance.costOneEnergy (true);
	}

	void OnDestroy()
	{
		_destroyed = true;
	}
}
