/*
 * Renders one entry of the league or cup chooser, depending on whether its data is a LeagueVO or a
 * CupVO, and passes clicks to the parent ChooseCupOrLeagueView. A cup with no status this season
 * is greyed out, and clicking it shows a hint naming the next year it is held.
 */
using UnityEngine.UI;
using UnityEngine;

public class CupOrLeagueRender : ARender
{
	protected override void refreshView ()
	{
		base.refreshView ();
		if (data is LeagueVO)
		{
			GetComponentInChildren<Text> ().text = (data as LeagueVO).name;
			transform.Find ("joind").gameObject.SetActive ((data as LeagueVO).index == CookieForLeague.currentLeagueData.myLeagueIndex);
		}
		if (data is CupVO)
		{
			GetComponentInChildren<Text> ().text = (data as CupVO).name;

			if (isCupEnable)
			{
				// The joined marker checks whichever team getMyTeamByCup returns for this cup's
				// status.
				CupStatusVO cvo = CupSimulator.getCupStatusVO ((data as CupVO).id);
				int cteam = CupSimulator.getMyTeamByCup (cvo);
				transform.Find ("joind").gameObject.SetActive (CupSimulator.isTeamJoinedCup (cteam, cvo));
			} else
			{
				GetComponent<Image> ().color = new Color (155f / 255, 155f / 255, 155f / 255);
				transform.Find ("joind").gameObject.SetActive (false);
			}
		}
	}

	private bool isCupEnable
	{
		get
		{
			return !(CupSimulator.getCupStatusVO ((data as CupVO).id) == null);
		}
	}


	/// <summary>
	/// Scans the current year and the next nine for the first year at or after startYear that falls
	/// on the cup's interval. With startYear 10, interval 4 and current year 15 it returns 18. If
	/// no year matches it returns a fixed year.
	/// </summary>
	int nextCupYear
	{
		get
		{
			CupVO cvo = (data as CupVO);
			for (int i = 0; i < 10; i++)
			{
				int year = CookieForLeague.currentLeagueData.year + i;
				if ((year - cvo.startYear) % cvo.intervalYear == 0 && year >= cvo.startYear)
				{
					return year;
				}
			}



			return 2020;
		}
	}

	void Awake ()
	{
		// Both markers start hidden; refreshView and clicks turn them on.
		transform.Find ("selected").gameObject.SetActive (false);
		transform.Find ("joind").gameObject.SetActive (false);
	}

	public override void onClickRender ()
	{
		base.onClickRender ();
		if (data is LeagueVO)
		{
			GetComponentInParent<ChooseCupOrLeagueView> ().onSelectLeague ((data as LeagueVO).index + "");
			transform.Find ("selected").gameObject.SetActive (true);
		}
		if (data is CupVO)
		{
			if (isCupEnable)
			{
				GetComponentInParent<ChooseCupOrLeagueView> ().onSelectCup ((data as CupVO).id);
				transform.Find ("selected").gameObject.SetActive (true);
			} else
			{
				GameHint.create (LM.getText ("noCupThisYear", (data as CupVO).name, nextCupYear), Color.red);
			}
		}
	}
}
