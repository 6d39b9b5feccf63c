using System.Collections.Generic;

/// <summary>
/// One cup of conf/league/cups. Ids 5, 6, 7 are the club cups. It is played in the years
/// startYear + k × intervalYear: a group stage of groupNumInGroupStage groups over
/// totalRoundsInGroupStage rounds, then knockouts up to totalRounds. Cup round i is played in the
/// week of league round leagueRounds[i - 1]. Club cups take their teams by the entry rules
/// (teams); national cups the national teams of zone (0 = every zone).
/// </summary>
public class CupVO
{
    public int id;
    public string name;
    public int maxTeams;
    public int zone;
    public bool isWC;
    public bool isNationalMatch;
    public int startYear;
    public int intervalYear;
    public int groupNumInGroupStage;
    public int totalRoundsInGroupStage;
    public int totalRounds;
    public bool have3rdMatch;
    public List<int> leagueRounds = new List<int>();
    public List<CupEntryRule> teams = new List<CupEntryRule>();

    /// <summary>True when the team ranked order (1-based) in that league enters by a rule.</summary>
    public bool canJoin(string leagueIndex, int order)
    {
        return teams.Exists(p => p.leagueDex == leagueIndex && order >= p.minOrder && order <= p.maxOrder);
    }
}
