/// <summary>
/// One league of conf/league/leagues. A double round robin: totalRounds = 2 × (teams − 1). The
/// top upNum teams go up to upLeagueIndex, the bottom downNum down to downLeagueIndex ("" = none).
/// </summary>
public class LeagueVO
{
    public string index;
    public string name;
    public int nationID;
    public int difficulty;
    public int totalRounds;
    public string upLeagueIndex;
    public string downLeagueIndex;
    public int upNum;
    public int downNum;
}
