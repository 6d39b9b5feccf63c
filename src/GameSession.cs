using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Session of the KickScene: which level is played and how, and the state of the current shot.
/// Its Start is the match scene's start.
/// </summary>
public class GameSession : MonoBehaviour
{
    public static int level = 1;
    public static bool isReplay;
    public static GameMode mode;
    public static GameSession instance;

    public bool powerAndDirSelected;
    public bool shooted;
    public bool isFirstBallReady;
    public Vector3 shootDir;
    public float powerPercent;
    public bool superPower;
    public GameObject HoldingBallTeamMate;
    public List<GameObject> teamMates = new List<GameObject>();
    public List<GameObject> enemeys = new List<GameObject>();
    public bool isEnd;
    public bool isWin;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // The ball is placed at once, so it is ready for the drag.
        isFirstBallReady = true;
    }
}
