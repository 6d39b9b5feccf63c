using System.Collections.Generic;

/// <summary>
/// Lazy singleton of the challenge levels in conf/levels; kind 1 = pass, 2 = dribble, else shot.
/// </summary>
public class LevelManager
{
    private static LevelManager _instance;

    public List<LevelData> levelList = new List<LevelData>();

    public LevelManager()
    {
        ConfUtil.items("conf/levels").ForEach(x =>
        {
            LevelData d = new LevelData();
            d.level = ConfUtil.num(x, "id");
            d.page = ConfUtil.num(x, "page");
            d.tuto = ConfUtil.num(x, "tuto");
            int kind = ConfUtil.num(x, "kind");
            d.isPassOrDribble = kind > 0;
            d.isDribble = kind == 2;
            d.groundID = ConfUtil.num(x, "ground");
            levelList.Add(d);
        });
    }

    public static LevelManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LevelManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// A level not in the file (league matches) plays as a plain shot level on the default pitch.
    /// </summary>
    public LevelData getDataByLevel(int level)
    {
        return levelList.Find(p => p.level == level) ?? new LevelData();
    }
}
