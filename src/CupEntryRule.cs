/// <summary>
/// One entry rule of a club cup: the teams of league leagueDex ranked minOrder..maxOrder
/// (1-based, inclusive) enter.
/// </summary>
public class CupEntryRule
{
    public string leagueDex;
    public int minOrder;
    public int maxOrder;
}
