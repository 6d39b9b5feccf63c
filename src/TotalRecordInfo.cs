/// <summary>
/// The player's career totals: every finished season of the save slot plus the current one.
/// </summary>
public class TotalRecordInfo
{
	public int goals;
	public int assists;
}
