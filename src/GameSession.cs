using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Session of the KickScene: which level is played and how, and the state of the current shot.
/// Its Start is the match scene's start: it sets up the level (the goal and the keeper; a wall on
/// a shot level, teammates and markers on a pass level, the dribbler and defenders on a dribble
/// level). Its Update kicks the committed shot, moves the keeper and ends the try: a goal wins; a
/// save, a block or the ball leaving the camera loses. A pass that reaches a teammate gives him the
/// ball for the next shot.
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

    // the goal line, the ball's speed at full power, the keeper's speed and reach, a body's half width
    const float DOOR_Z = 20, BALL_SPD = 35, KEEPER_SPD = 3, KEEPER_REACH = 0.8f, BODY = 0.6f;

    GameObject _ball;
    Rigidbody _ballRig;
    GameObject _door;
    BaseKeeper _keeper;
    LevelData _data;
    Vector3 _last;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        _data = LevelManager.instance.getDataByLevel(level);
        _ball = GameObject.FindGameObjectWithTag("ball");
        _ballRig = _ball.GetComponent<Rigidbody>();
        _door = GameObject.FindGameObjectWithTag("door");
        _door.transform.position = new Vector3(0, 0, DOOR_Z);
        _keeper = player<BaseKeeper>("keeper", new Vector3(0, 0, DOOR_Z - 0.5f));
        Vector3 ballPos = Vector3.zero;
        if (!_data.isPassOrDribble)
        {
            HoldingBallTeamMate = mate(new Vector3(0, 0, -0.7f));
            // the wall, 9 m out
            for (int i = 0; i < 3; i++) enemey(new Vector3(-1.2f + i * 0.8f, 0, 9));
        }
        else if (_data.isDribble)
        {
            HoldingBallTeamMate = mate(Vector3.zero);
            HoldingBallTeamMate.AddComponent<DribblingAI>();
            enemey(new Vector3(-1.5f, 0, 7));
            enemey(new Vector3(1.5f, 0, 13));
            ballPos = Vector3.forward * 0.5f;
        }
        else
        {
            // the pass layout's grid spread over the pitch before the goal
            PlayerPosForPass pos = new PlayerPosForPass(2, 3, _data, 3);
            System.Func<PosGrid, Vector3> onPitch = g => new Vector3(g.pos.x * 10, 0, (1 - g.pos.z) * 18);
            ballPos = onPitch(pos.bGrid);
            HoldingBallTeamMate = mate(ballPos - Vector3.forward * 0.7f);
            pos.friendGrids.ForEach(g => GetPassRange.create(mate(onPitch(g))));
            pos.enemeyGrids.ForEach(g => enemey(onPitch(g)));
        }
        _ball.transform.position = ballPos;
        new GameObject("GameStatus").AddComponent<GameStatus>();
        // The ball is placed at once, so it is ready for the drag.
        isFirstBallReady = true;
    }

    GameObject mate(Vector3 pos)
    {
        BasePlayer p = player<BasePlayer>("player", pos);
        p.isFriend = true;
        teamMates.Add(p.gameObject);
        return p.gameObject;
    }

    void enemey(Vector3 pos)
    {
        BasePlayer p = player<BasePlayer>("player", pos);
        p.transform.rotation = Quaternion.Euler(0, 180, 0);
        p.gameObject.AddComponent<EnemeyPlayerAI>();
        enemeys.Add(p.gameObject);
    }

    static T player<T>(string prefab, Vector3 pos) where T : APlayer
    {
        GameObject go = Instantiate(Resources.Load<GameObject>("prefabs/" + prefab));
        go.transform.position = pos;
        go.GetComponent<PlayerMove>();
        return go.GetComponent<T>();
    }

    void Update()
    {
        if (isEnd) return;
        if (powerAndDirSelected && !shooted)
        {
            kick(shootDir, powerPercent);
        }
        if (!shooted) return;
        Vector3 b = _ball.transform.position;
        keeperUpdate(b);
        GameObject to = teamMates.Find(m => m != HoldingBallTeamMate && flatDis(m, b) < 1.5f);
        if (to != null)
        {
            receive(to);
        }
        else if (enemeys.Exists(e => e.GetComponent<Collider>().enabled && flatDis(e, b) < BODY))
        {
            end(false, "blocked");
        }
        else if (crosses(_keeper.transform.position.z, b) && Mathf.Abs(crossX(_keeper.transform.position.z, b) - _keeper.transform.position.x) < KEEPER_REACH)
        {
            end(false, "saved");
        }
        else if (crosses(DOOR_Z, b) && Mathf.Abs(crossX(DOOR_Z, b) - _door.transform.position.x) <= Door.doorW / 2 && b.y <= Door.doorH)
        {
            end(true, "goal");
        }
        else if (CheckIsGameOver.instance.isBallOutOfCamera(b))
        {
            end(false, "out");
        }
        _last = b;
    }

    // whether the ball went over the line z in the last frame, and where
    bool crosses(float z, Vector3 b)
    {
        return _last.z < z && b.z >= z;
    }

    float crossX(float z, Vector3 b)
    {
        return Mathf.Lerp(_last.x, b.x, (z - _last.z) / (b.z - _last.z));
    }

    static float flatDis(GameObject g, Vector3 p)
    {
        Vector3 d = g.transform.position - p;
        d.y = 0;
        return d.magnitude;
    }

    /// <summary>
    /// The ball leaves along dir at a speed from power, the skill's power ratio and the super
    /// power. A defender in its path that it reaches before he can react dodges it.
    /// </summary>
    public void kick(Vector3 dir, float power)
    {
        shooted = true;
        Vector3 v = dir.normalized * BALL_SPD * power * SKillDataUtil.powerRatio * (superPower ? 1.2f : 1);
        _ballRig.velocity = v;
        _last = _ball.transform.position;
        Debug.Log("kick " + v);
        enemeys.ForEach(e =>
        {
            EnemeyPlayerAI[] ai = e.GetComponents<EnemeyPlayerAI>();
            Vector3 d = e.transform.position - _ball.transform.position;
            d.y = 0;
            float along = Vector3.Dot(d, v.normalized);
            if (ai.Length > 0 && along > 0 && (d - v.normalized * along).magnitude < BODY * 2 && along / v.magnitude < ai[0].reactTime)
            {
                ai[0].setAI<AvoidBallAI>();
            }
        });
    }

    /// <summary>
    /// The keeper runs to where the ball will cross his line, within the posts, and dives in the
    /// last 0.3 s when it is not at him.
    /// </summary>
    void keeperUpdate(Vector3 b)
    {
        Vector3 v = _ballRig.velocity;
        Vector3 k = _keeper.transform.position;
        PlayerMove move = _keeper.GetComponent<PlayerMove>();
        if (v.z <= 0 || b.z > k.z)
        {
            move.stopMoveNow();
            return;
        }
        float t = (k.z - b.z) / v.z;
        Vector3 to = new Vector3(Mathf.Clamp(b.x + v.x * t, -Door.doorW / 2, Door.doorW / 2), 0, k.z);
        move.moveUpdate(to, KEEPER_SPD, 0, ArriveMoveEnum.IMMDIATELY_STOP, true);
        if (t < 0.3f && !_keeper.disableAni && Mathf.Abs(to.x - k.x) > KEEPER_REACH / 2)
        {
            _keeper.disableAni = true;
            _keeper.layDown();
        }
    }

    /// <summary>
    /// The teammate stops the ball and holds it for the next shot; the camera comes along.
    /// </summary>
    void receive(GameObject to)
    {
        Debug.Log("pass received");
        Vector3 move = to.transform.position - HoldingBallTeamMate.transform.position;
        _ballRig.velocity = Vector3.zero;
        _ball.transform.position = to.transform.position + Vector3.forward * 0.7f;
        HoldingBallTeamMate = to;
        _keeper.GetComponent<PlayerMove>().stopMoveNow();
        shooted = false;
        powerAndDirSelected = false;
        GameObject cam = InitScene.instance.enableCam;
        Camera target = new GameObject("passCam").AddComponent<Camera>();
        target.transform.position = cam.transform.position + move;
        target.transform.rotation = cam.transform.rotation;
        target.orthographicSize = cam.GetComponent<Camera>().orthographicSize;
        (cam.GetComponent<TopCam>() ?? cam.AddComponent<TopCam>()).startLerp(target);
    }

    /// <summary>
    /// Ends the try. A won challenge level moves GameSession.level on to the next level of its
    /// page; the tutorial page, once done, opens TutoFinishedView, else the result opens.
    /// </summary>
    public void end(bool win, string how)
    {
        isEnd = true;
        isWin = win;
        _ballRig.velocity = Vector3.zero;
        _keeper.GetComponent<PlayerMove>().stopMoveNow();
        Debug.Log(how);
        LevelData next = LevelManager.instance.levelList.Find(p => p.level > level);
        bool moved = win && mode == GameMode.CHALLANGE && next != null && next.page == _data.page;
        if (moved) level = next.level;
        DelayCall.call(p =>
        {
            if (win && mode == GameMode.CHALLANGE && !moved && _data.tuto > 0) TutoFinishedView.create();
            else LevelResultView.create(moved);
        }, 1);
    }
}
