/// <summary>
/// The replay being shown: the level data it was played on (null when none).
/// </summary>
public class ReplayManager
{
    public static LevelData data;
}
