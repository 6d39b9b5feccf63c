/// <summary>
/// One challenge level of conf/levels: its page, its tutorial (0 none; 1, 2, 3 drag-shot
/// tutorials; 4 text tutorial; 5 dribble-bar tutorial), pass or dribble kind and pitch
/// (groundID, 1-based).
/// </summary>
public class LevelData
{
    public int level;
    public int page;
    public int tuto;
    public bool isPassOrDribble;
    public bool isDribble;
    public int groundID;
}
