using System.Collections.Generic;
using System.Text.Json.Serialization;

/// <summary>
/// The saved career of one slot: wallet, items, calendar, the player's clubs and every table,
/// fixture and cup of the world. CookieForLeague keeps it in PlayerPrefs.
/// </summary>
public class LeagueStatusVO
{
	public int saveSlotID;

	public int coin;
	public int gotCoins;
	public int usedCoins;
	public int gems;
	public int gotGems;
	public int usedGems;
	public int exp;
	public int energy = EnergyControler.MAX_ENERGY;
	/// <summary>GMTTimer local seconds when the energy now recovering began to recover.</summary>
	public double energyTime;
	public int maxReplays = 20;

	public int season = 1;
	public int round = 1;
	public int year;
	public int startYear;
	public int totalWeeks;
	public int lastWatchADWeek;
	public bool gotFreeEnergy;
	public bool retired;

	public int myTeam;
	public int myNationalTeam;
	public int myNation;
	public string myPlayerName;
	public int playerGoals;
	public int playerAssists;
	public PlayerSkillVO skill = new PlayerSkillVO();
	public CustomTeamVO customTeamVO = new CustomTeamVO();

	public ContractVO myContract;
	public PendingContractVO nextContract;
	public List<PendingContractVO> pendingContracts = new List<PendingContractVO>();
	public List<int> expectTeams = new List<int>();
	public bool finalAwardGot;
	public bool finishContract;

	public List<BoughtItemVO> boughtItems = new List<BoughtItemVO>();
	public List<BoughtItemVO> usingItems = new List<BoughtItemVO>();
	public bool energyRecoverFast;
	public bool moreClothes;
	public bool noLimitEnergyItem;
	public double noLimitEnergyStartTime;
	public double noLimitEnergyStartServerTime;
	public int celeAni;
	public List<int> boughtCeleAnis = new List<int>();

	/// <summary>League index to its table.</summary>
	public Dictionary<string, List<TeamStatusVO>> teamsStatus = new Dictionary<string, List<TeamStatusVO>>();
	/// <summary>League index to its fixtures of the season, played or not.</summary>
	public Dictionary<string, List<ScheduleVO>> schedules = new Dictionary<string, List<ScheduleVO>>();
	public List<ScorerX> scorers = new List<ScorerX>();
	public List<RoundRecords> roundRecords = new List<RoundRecords>();
	public List<CupStatusVO> cupStatus = new List<CupStatusVO>();
	public List<MailVO> mails = new List<MailVO>();
	public List<EventMatchResultVO> finishedEvents = new List<EventMatchResultVO>();

	public TeamStatusVO myTeamStatus
	{
		get { return getTeamStatus(myTeam); }
	}

	/// <summary>The league the player's club plays in this season (its table entry's), or null.</summary>
	public string myLeagueIndex
	{
		get
		{
			TeamStatusVO t = myTeamStatus;
			return t == null ? null : t.leagueIndex;
		}
	}

	/// <summary>The team's entry in its league table, or null for a team in no league.</summary>
	public TeamStatusVO getTeamStatus(int team)
	{
		foreach (List<TeamStatusVO> teams in teamsStatus.Values)
		{
			TeamStatusVO t = teams.Find(p => p.id == team);
			if (t != null) return t;
		}
		return null;
	}

	/// <summary>
	/// True once the round has passed the last round of every league.
	/// </summary>
	public bool isAllSeasonEnd
	{
		get
		{
			foreach (string index in teamsStatus.Keys)
			{
				if (round <= LeagueConfProxy.instance.getLeagueVOByIndex(index).totalRounds) return false;
			}
			return true;
		}
	}

	/// <summary>
	/// The unlimited-energy item lasts 24 hours from noLimitEnergyStartTime.
	/// </summary>
	[JsonIgnore]
	public bool haveNoLimitEnergyItem
	{
		get { return noLimitEnergyItem && GMTTimer.instance.nowLocalSeconds - noLimitEnergyStartTime < 24 * 3600; }
		set { noLimitEnergyItem = value; }
	}

	/// <summary>
	/// Buys the item with the rounds (or time) its config gives; buying again starts it afresh.
	/// </summary>
	public void addItem(int id)
	{
		addFreeItem(id, BoughtItemVO.find(id).totalRounds);
	}

	/// <summary>
	/// Adds the item for num rounds (0 = no round limit); a time-limited item starts its clock now.
	/// </summary>
	public void addFreeItem(int id, int num)
	{
		removeUsingItem(id);
		boughtItems.RemoveAll(p => p.itemID == id);
		BoughtItemVO b = new BoughtItemVO();
		b.itemID = id;
		b.useRoundsExpire = num > 0;
		b.leftRounds = num;
		b.useTimeExpire = !b.useRoundsExpire && b.item.totalSeconds > 0;
		b.startTime = GMTTimer.instance.nowLocalSeconds;
		boughtItems.Add(b);
	}

	public void addUsingItem(int id)
	{
		BoughtItemVO b = boughtItems.Find(p => p.itemID == id);
		if (b != null && !usingItems.Contains(b)) usingItems.Add(b);
	}

	public void removeUsingItem(int id)
	{
		usingItems.RemoveAll(p => p.itemID == id);
	}
}
