using System;

/// <summary>
/// The buffs of the shoes in use in the current league; all off without league data.
/// </summary>
public class ShoesBuff
{
    public static bool superPower { get { return has(p => p.superPower); } }
    public static bool addCoinWhenWin { get { return has(p => p.addCoinWhenWin); } }
    public static bool power { get { return has(p => p.power); } }
    public static bool spin { get { return has(p => p.spin); } }
    public static bool dribble { get { return has(p => p.dribble); } }
    public static bool drop { get { return has(p => p.drop); } }
    public static bool volly { get { return has(p => p.volly); } }

    private static bool has(Func<ShoesVO, bool> buff)
    {
        LeagueStatusVO vo = CookieForLeague.currentLeagueData;
        return vo != null && vo.usingItems.Exists(p => p.item is ShoesVO && buff(p.item as ShoesVO));
    }
}
