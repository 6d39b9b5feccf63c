using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One club or national team of conf/league/teams. A national team has no league and its id is
/// its nation's id; a club's nation is its first league's nation.
/// </summary>
public class TeamVO
{
    public int id;
    public string name;
    public string nick;
    public int ability;
    public int nationID;
    public bool isNationalTeam;
    /// <summary>1-based World Cup 2018 group, 0 = not drawn.</summary>
    public int group2018;
    public int needPlayerLevel;
    public string initLeagueIndex;
    public int kit;
    public List<string> attackPlayers;
    public List<string> middlePlayers;

    /// <summary>Ability spread over 0..100: 50 or less gives 0, 75 gives 50, 100 gives 100.</summary>
    public float clampledAblity
    {
        get { return Mathf.Clamp((ability - 50) * 2f, 0, 100); }
    }

    public TeamVO copy()
    {
        return (TeamVO)MemberwiseClone();
    }

    /// <summary>Half stars, 1..10.</summary>
    public int star
    {
        get { return Mathf.Clamp(Mathf.RoundToInt(clampledAblity / 10), 1, 10); }
    }
}
