/// <summary>One nation of conf/league/nations; its national team has the same id.</summary>
public class NationVO
{
    public int id;
    public string name;
    /// <summary>Sprite path of the flag.</summary>
    public string icon;
    /// <summary>1.. continental zone (0 is kept for "every zone" in cups).</summary>
    public int zone;
}
