using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A random pass layout on a grid of cells: the ball's cell, then friendNum teammates and
/// enemeyNum opponents, every chosen cell at least minDis cells from the others.
/// </summary>
public class PlayerPosForPass
{
    public const int COLS = 9;
    public const int ROWS = 16;

    public PosGrid bGrid;
    public List<PosGrid> grids = new List<PosGrid>();
    public List<PosGrid> friendGrids = new List<PosGrid>();
    public List<PosGrid> enemeyGrids = new List<PosGrid>();

    private int _minDis;
    private List<PosGrid> _used = new List<PosGrid>();

    public PlayerPosForPass(int friendNum, int enemeyNum, LevelData data, int minDis)
    {
        _minDis = minDis;
        for (int z = 0; z < ROWS; z++)
        {
            for (int x = 0; x < COLS; x++)
            {
                PosGrid g = new PosGrid();
                g.pos = new Vector3(x * 2f / (COLS - 1) - 1, 0, z * 1f / (ROWS - 1));
                g.index = grids.Count;
                grids.Add(g);
            }
        }
        // The ball starts in the lower half, the players are spread over the whole pitch.
        bGrid = pick(ROWS / 2);
        for (int i = 0; i < friendNum; i++) friendGrids.Add(pick(0));
        for (int i = 0; i < enemeyNum; i++) enemeyGrids.Add(pick(0));
    }

    /// <summary>
    /// A random free cell from row minRow down; null when none is far enough from the others.
    /// </summary>
    private PosGrid pick(int minRow)
    {
        List<PosGrid> free = grids.FindAll(g => g.index / COLS >= minRow && _used.TrueForAll(u =>
            Mathf.Max(Mathf.Abs(u.index % COLS - g.index % COLS), Mathf.Abs(u.index / COLS - g.index / COLS)) >= _minDis));
        if (free.Count == 0) return null;
        PosGrid res = free[Random.Range(0, free.Count)];
        _used.Add(res);
        return res;
    }
}
