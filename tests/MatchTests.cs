/*
 * Tests the parts of a match one at a time in a bare KickScene, with no level set-up. The scene
 * helper builds the camera, ground and session, then disables the session so each test can place
 * its own players, ball and components. The helpers mouse, dragScene, slider and mover supply
 * input one frame at a time, or build one component to test. The tests cover opponent marking,
 * shot input and cancelling, the timing slider, the choice of dribble direction, player movement
 * and turning, AI hand-over after a shot, keeper poses, the pause menu, pitch choice and the start
 * menu.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test builds only the objects it checks, with no level set-up.
/// </summary>
public class MatchTests : GameTest
{
    /// <summary>
    /// Creates an empty object at a position and, if given, a tag. Tags must already be defined in
    /// the project.
    /// </summary>
    static GameObject at(string name, Vector3 pos, string tag = null)
    {
        GameObject g = new GameObject(name);
        g.transform.position = pos;
        if (tag != null) g.tag = tag;
        return g;
    }

    // The KickScene: a main camera looking down the pitch at 45 degrees, the ground, the session.
    static GameSession scene(GameMode mode = GameMode.CHALLANGE, int level = 6)
    {
        GameSession.mode = mode;
        GameSession.level = level;
        GameSession.isReplay = false;
        GameObject cam = at("cam", new Vector3(0, 20, -20), "MainCamera");
        cam.transform.rotation = Quaternion.Euler(45, 0, 0);
        cam.AddComponent<Camera>();
        GameObject ground = at("ground", Vector3.zero);
        ground.layer = LayerMask.NameToLayer("ground");
        ground.AddComponent<BoxCollider>();
        new GameObject("InitScene").AddComponent<InitScene>();
        new GameObject("UICamera").AddComponent<UICamera>();
        new GameObject("CheckIsGameOver").AddComponent<CheckIsGameOver>();
        // the session without its level set-up: each test places its own players
        GameSession s = new GameObject("GameSession").AddComponent<GameSession>();
        // While disabled, the session does not set up a level; isFirstBallReady is set by hand so
        // the code that waits for the first ball can run.
        s.enabled = false;
        s.isFirstBallReady = true;
        return s;
    }

    static void mouse(float x, float y, bool held)
    {
        Input.SetMousePosition(new Vector3(x, y, 0));
        Input.SetMouseButton(0, held);
        Engine.Frame(DT);
    }

    [Fact]
    public void gameStatusPairsOpponentsWithTeammates()
    {
        GameSession s = scene();
        // The ball is given a small velocity, so the marking here is worked out for a moving ball.
        at("ball", Vector3.zero, "ball").AddComponent<Rigidbody>().velocity = new Vector3(0, 0, 0.01f);
        GameObject f1 = at("f1", new Vector3(-5, 0, 5)), f2 = at("f2", new Vector3(4, 0, 4));
        GameObject e1 = at("e1", new Vector3(-5, 0, 6)), e2 = at("e2", new Vector3(5, 0, 6)), e3 = at("e3", new Vector3(4, 0, 7));
        s.teamMates.AddRange(new[] { f1, f2 });
        s.enemeys.AddRange(new[] { e1, e2, e3 });
        GameStatus gs = new GameObject("GameStatus").AddComponent<GameStatus>();
        Engine.Wait(0.2f);

        // Each opponent marks its nearest teammate: e1 at (-5, 6) is 1 from f1, and e2 at (5, 6)
        // is about 2.2 from f2.
        Assert.Equal(f1, gs.getFollowTarget(e1));
        Assert.Equal(f2, gs.getFollowTarget(e2));
        // the one left over goes to the teammate nearest the ball, which follows one only
        Assert.Equal(f2, gs.getFollowTarget(e3));
        // f2 is about 5.66 from the ball, f1 about 7.07, so f2 is nearest the ball, at order 0.
        Assert.Equal(0, gs.getNearBallFriendOrder(f2));
    }

    [Fact]
    public void gameStatusOrdersOpponentsByTheirGapToABallAtRest()
    {
        GameSession s = scene();
        at("ball", Vector3.zero, "ball").AddComponent<Rigidbody>();
        s.teamMates.Add(at("f1", new Vector3(0, 0, 1)));
        s.enemeys.AddRange(new[] { at("e1", new Vector3(0, 0, 9)), at("e2", new Vector3(3, 0, 5)), at("e3", new Vector3(-1, 0, 2)) });
        GameStatus gs = new GameObject("GameStatus").AddComponent<GameStatus>();
        Engine.Wait(0.2f);
        // The ball is at rest at the origin, 9 from e1, about 5.83 from e2 and about 2.24 from e3,
        // so they get orders 2, 1 and 0.
        Assert.Equal(new[] { 2, 1, 0 }, s.enemeys.Select(e => gs.getNearBallEnemeyOrder(e)));
    }

    [Fact]
    public void gameStatusLoneOpponentFollowsTheBall()
    {
        GameSession s = scene();
        GameObject ball = at("ball", Vector3.zero, "ball");
        ball.AddComponent<Rigidbody>().velocity = Vector3.forward;
        s.teamMates.Add(at("f1", new Vector3(1, 0, 1)));
        s.enemeys.Add(at("e1", new Vector3(2, 0, 2)));
        GameStatus gs = new GameObject("GameStatus").AddComponent<GameStatus>();
        Engine.Wait(0.2f);
        // With one opponent, one teammate and the ball moving, the opponent follows the ball, not
        // the teammate.
        Assert.Equal(ball, gs.getFollowTarget(s.enemeys[0]));
    }

    static DragBallDirtection dragScene()
    {
        scene();
        DragBallDirtection d = make<DragBallDirtection>("DragBallDirection");
        Engine.Wait(0.5f); // the first 12 frames ignore input
        // The press starts at screen centre; the pull goes 160 pixels down the screen, toward the
        // camera.
        mouse(640, 360, true);
        mouse(640, 200, true);
        return d;
    }

    [Fact]
    public void dragOnPitchSetsShotAndReleaseCommits()
    {
        dragScene();
        GameSession s = GameSession.instance;
        // pulled toward the camera: the shot goes away from it
        Assert.True(s.shootDir.z > 0.99f);
        // The power is a fraction that the drag keeps between 0.1 and 1.
        Assert.InRange(s.powerPercent, 0.1f, 1f);
        // Until release the shot is only aimed, not committed.
        Assert.False(s.powerAndDirSelected);

        mouse(640, 200, false);
        Assert.True(s.powerAndDirSelected);
        Assert.False(s.superPower);
    }

    [Fact]
    public void releaseAtScreenEdgeCancels()
    {
        dragScene();
        // Dragging to x = 20 near the screen edge and releasing there cancels the shot.
        mouse(20, 200, true);
        mouse(20, 200, false);
        Assert.False(GameSession.instance.powerAndDirSelected);
        Assert.NotNull(Object.FindObjectOfType<TutoImageView>());
        // The tutorial is shown once, and this key records that it has been shown.
        Assert.True(PlayerPrefs.HasKey("dragEdgeCancelTuto"));
    }

    static DSlider slider(List<bool> res)
    {
        scene();
        // The callback records each result, so the tests can check that exactly one true or one
        // false arrives.
        DSlider d = DSlider.create(new GameObject("target").transform, 0, r => res.Add(r));
        Engine.Frame(DT);
        // The button is held from the start, so the bar fills until it is released.
        Input.SetMouseButton(0, true);
        return d;
    }

    [Fact]
    public void dSliderReleaseInGoodZoneSucceeds()
    {
        var res = new List<bool>();
        DSlider d = slider(res);
        Slider bar = d.GetComponentInChildren<Slider>();
        for (int i = 0; i < 200 && !d.isSucess(bar.value); i++) Engine.Frame(DT);
        mouse(0, 0, false);
        Assert.Equal(new[] { true }, res);
        Engine.Frame(DT);
        // After reporting, the slider destroys itself on the next frame.
        Assert.True(d == null);
    }

    [Fact]
    public void dSliderEarlyReleaseFails()
    {
        var res = new List<bool>();
        DSlider d = slider(res);
        for (int i = 0; i < 5; i++) Engine.Frame(DT);
        // Five frames fill the bar only a little, well short of the good zone.
        Assert.InRange(d.GetComponentInChildren<Slider>().value, 0.001f, 0.2f);
        mouse(0, 0, false);
        Assert.Equal(new[] { false }, res);
    }

    [Fact]
    public void dribbleDirFinderAvoidsDefenderAhead()
    {
        scene();
        Transform me = at("me", Vector3.zero).transform;
        var defenders = new List<GameObject> { at("d", new Vector3(0, 0, 4)) };
        // The finder looks for directions from me toward a target 30 ahead on z, going round the
        // defender at z 4.
        List<Vector3> dirs = new DribbleDirFinder().find(me, new Vector3(0, 0, 30), defenders, 3, 80);

        Assert.NotEmpty(dirs);
        // Every direction found leads forward, or at worst sideways, and is at least 60 degrees
        // off the line through the defender.
        dirs.ForEach(d => Assert.True(d.z >= 0 && Vector3.Angle(d, Vector3.forward) >= 60));
        // The first direction is the one nearest straight ahead.
        Assert.True(Vector3.Angle(dirs[0], Vector3.forward) <= Vector3.Angle(dirs[dirs.Count - 1], Vector3.forward));
    }

    [Fact]
    public void dribbleDirFinderNeverEmptyOffCamera()
    {
        scene();
        Camera.main.transform.rotation = Quaternion.Euler(-90, 0, 0); // looking at the sky
        List<Vector3> dirs = new DribbleDirFinder().find(at("me", Vector3.zero).transform, new Vector3(0, 0, 30), new List<GameObject>(), 3, 160);
        // If no direction can be found on screen, the finder returns straight ahead, never an
        // empty list.
        Assert.Equal(new[] { Vector3.forward }, dirs);
    }

    static PlayerMove mover(Quaternion facing)
    {
        GameObject p = at("p", Vector3.zero);
        p.transform.rotation = facing;
        p.AddComponent<Rigidbody>();
        PlayerMove pm = p.AddComponent<PlayerMove>();
        // One frame lets PlayerMove's start-up run before moveUpdate is called.
        Engine.Frame(DT);
        return pm;
    }

    [Fact]
    public void playerMoveArrivesAndStops()
    {
        PlayerMove pm = mover(Quaternion.identity);
        Vector3 target = new Vector3(0, 0, 5);
        int n = 0;
        while (!pm.moveUpdate(target) && n++ < 100) Engine.Frame(DT);
        Assert.True(Vector3.Distance(pm.transform.position, target) < 0.4f);
        // On arrival the body is stopped, not left to slide on.
        Assert.Equal(Vector3.zero, pm.GetComponent<Rigidbody>().velocity);
    }

    [Fact]
    public void playerMoveTurningSpeedFollowsCubicEase()
    {
        // facing +x, target ahead on z: after a 10 degree turn dot = cos 80, so the factor is
        // 0.5 + 0.5 * ((1 + 0.174) / 1.8)^3 = 0.639 of the speed, not the bare half
        PlayerMove pm = mover(Quaternion.Euler(0, 90, 0));
        pm.moveUpdate(new Vector3(0, 0, 20));
        // The range 3.1 to 3.3 fits a full speed of 5, since 0.639 × 5 ≈ 3.2.
        Assert.InRange(pm.GetComponent<Rigidbody>().velocity.magnitude, 3.1f, 3.3f);
    }

    [Fact]
    public void avoidBallAIHandsOverToEnemeyPlayerAIAfterShot()
    {
        GameSession s = scene();
        BasePlayer p = make<BasePlayer>("prefabs/player");
        Collider col = p.gameObject.AddComponent<CapsuleCollider>();
        AvoidBallAI avoid = p.gameObject.AddComponent<AvoidBallAI>();
        // While waiting for the shot, the avoiding player turns off its collider and its own
        // animation, and plays the avoid-ball clip.
        Engine.Wait(1.5f);
        Assert.False(col.enabled);
        Assert.True(p.disableAni);
        Assert.Equal("avoidBall", p.transform.Find("body").GetComponent<SimpleAni>().aniName);
        Assert.True(avoid != null); // waits for the shot

        // The session's shot flag is the only trigger needed to hand over control.
        s.shooted = true;
        Engine.Wait(0.1f);
        Assert.True(avoid == null);
        // GetComponents, as GetComponent on a prefab's object adds a missing component
        EnemeyPlayerAI ai = Assert.Single(p.GetComponents<EnemeyPlayerAI>());
        // After the hand-over, the player is back to a normal state: collider on, a dynamic body
        // and its own animation.
        Assert.True(col.enabled && !p.GetComponent<Rigidbody>().isKinematic && !p.disableAni);
        Assert.Equal(0.75f, ai.reactTime); // not a league match
        // In this mode the opponent AI reacts after 0.75 s and runs at 4 at most.
        Assert.Equal(4f, ai.maxSpd);
    }

    [Fact]
    public void baseKeeperPoses()
    {
        BaseKeeper k = make<BaseKeeper>("prefabs/keeper");
        SimpleAni ani = k.transform.Find("body").GetComponent<SimpleAni>();
        Engine.Frame(DT);
        Assert.Equal("stand", ani.aniName);

        // At speed 3 the keeper switches to the run animation within 0.3 s.
        k.GetComponent<Rigidbody>().velocity = new Vector3(3, 0, 0);
        Engine.Wait(0.3f);
        Assert.Equal("run", ani.aniName);

        k.GetComponent<Rigidbody>().velocity = Vector3.zero;
        Engine.Frame(DT);
        Assert.Equal("stand", ani.aniName);

        k.disableAni = true;
        // disableAni is set first; layDown then plays the lying clip, and the keeper's own
        // animation does not replace it.
        k.layDown();
        Engine.Wait(0.2f);
        Assert.Equal("laydown", ani.aniName);
    }

    [Fact]
    public void pauseBtnOpensOnePauseViewAndResumeUnpauses()
    {
        GameSession s = scene();
        PauseBtn btn = make<PauseBtn>("ui/PauseBtn");
        Engine.Frame(DT);
        btn.onClick();
        // The second click must not open a second pause view.
        btn.onClick();
        Assert.Equal(0, Time.timeScale);
        Assert.Single(Object.FindObjectsOfType<PauseView>());
        PauseView v = Object.FindObjectOfType<PauseView>();
        Engine.Frame(DT);
        // The skip button is shown in this mode.
        Assert.True(v.transform.Find("Panel/btns/skipBtn").gameObject.activeSelf);

        v.onResume();
        Engine.Frame(DT);
        Assert.Equal(1, Time.timeScale);
        // Resuming closes the view as well as setting the time scale back to 1.
        Assert.True(v == null);

        s.isEnd = true;
        Engine.Frame(DT);
        // Once the session ends, the pause button hides itself on the next frame.
        Assert.False(btn.gameObject.activeSelf);
    }

    [Fact]
    public void pauseBtnHiddenInLeague()
    {
        scene(GameMode.LEAGUE);
        PauseBtn btn = make<PauseBtn>("ui/PauseBtn");
        Engine.Frame(DT);
        // League matches hide the pause button completely.
        Assert.False(btn.gameObject.activeSelf);
    }

    [Fact]
    public void pauseViewRetryRestartsTheLevel()
    {
        scene(GameMode.CHALLANGE, 7);
        PauseView v = PauseView.create();
        Engine.Frame(DT);
        v.onRetry();
        Engine.Wait(0.6f);
        Assert.Equal("KickScene", SceneManager.GetActiveScene().name);
        // Retry reloads the KickScene on the same level, 7.
        Assert.Equal(7, GameSession.level);
    }

    [Fact]
    public void pauseViewMainMenu()
    {
        scene();
        PauseView v = PauseView.create();
        Engine.Frame(DT);
        // The time scale is set to 0 to check that going to the main menu sets it back to 1.
        Time.timeScale = 0;
        v.onMainMenu();
        Engine.Wait(0.3f);
        Assert.Equal("StartScene", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
    }

    static string pitch()
    {
        PitchGround pg = make<PitchGround>("prefabs/PitchGround");
        // Three ground prefabs are supplied, so only ids 1 to 3 can be used.
        pg.grounds = new[] { "g1", "g2", "g3" }.Select(Resources.Load<GameObject>).ToArray();
        Engine.Frame(DT);
        // The name of the first child under "ground" shows which prefab was placed there.
        return pg.transform.Find("ground").GetChild(0).name;
    }

    [Fact]
    public void pitchGroundOfReplayOrLevel()
    {
        GameSession.isReplay = true;
        // During a replay, the ground comes from the replay data, not from the level.
        ReplayManager.data = new LevelData { groundID = 2 };
        Assert.StartsWith("g2", pitch());

        GameSession.isReplay = false;
        GameSession.level = 21; // ground 4 of 3: falls back to 3
        Assert.StartsWith("g3", pitch());
    }

    [Fact]
    public void startViewButtons()
    {
        StartView v = new GameObject("StartView").AddComponent<StartView>();
        // The challenge button opens the mission chooser without changing scene.
        v.goChallenge();
        Assert.NotNull(Object.FindObjectOfType<ChooseMissionView>());

        v.goAcademy();
        Engine.Frame(DT);
        Assert.Equal("KickScene", SceneManager.GetActiveScene().name);
        // The academy button loads the KickScene in academy mode.
        Assert.Equal(GameMode.ACADEMY, GameSession.mode);
    }
}
