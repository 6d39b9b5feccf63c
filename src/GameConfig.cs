/// <summary>
/// Game-wide settings.
/// </summary>
public class GameConfig
{
	public const int FRAME_RATE = 60;
	/// <summary>Five skills of at most 100 each.</summary>
	public const int MAX_SKILL_POINTS = 500;
	public static bool IS_DEBUG = false;
	public static bool AUTO_PLAY = false;
	public static bool useDynamicShadow = false;
}
