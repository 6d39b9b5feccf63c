/// <summary>
/// What ChooseKitView picks a kit for.
/// </summary>
public enum ChooseKitViewType
{
	/// <summary>The player's custom team (customTeamVO.kit).</summary>
	CUSTOME_LEAGUE
}
