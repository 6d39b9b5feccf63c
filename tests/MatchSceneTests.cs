/*
 * Sets up the KickScene objects by hand, starts a challenge level in a GameSession, and drives it
 * with simulated mouse input and waits. The shoot helper presses at screen centre, drags to a
 * point and releases, one frame per step; the drag turns this into a shot, a pass or a dribble.
 * Each test then checks what the level produced: where the keeper, wall and teammates stand,
 * whether the session ended with a win, how the level counter moved, and which result view or
 * scene follows. The last tests cover the mission chooser, the tutorial ending and a button on the
 * league screen, all outside a match.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// The KickScene's session plays a level, from its set-up to its result.
public class MatchSceneTests : GameTest
{
    // What the KickScene holds (as the example builds it), its session started on the given level.
    static GameSession kickScene(int level)
    {
        // The mode and level are static, so they must be set before the session object is created
        // and reads them.
        GameSession.mode = GameMode.CHALLANGE;
        GameSession.level = level;
        // The camera sits 20 up and 20 back, pitched 45 degrees, the same as the match tests, so
        // screen drags map to the pitch the same way.
        GameObject cam = new GameObject("cam") { tag = "MainCamera" };
        cam.transform.position = new Vector3(0, 20, -20);
        cam.transform.rotation = Quaternion.Euler(45, 0, 0);
        cam.AddComponent<Camera>();
        // The ground gets its own layer, presumably so that the drag's ray from the screen can hit
        // it.
        GameObject ground = new GameObject("ground") { layer = LayerMask.NameToLayer("ground") };
        ground.AddComponent<BoxCollider>();
        GameObject ball = new GameObject("ball") { tag = "ball" };
        ball.AddComponent<Rigidbody>();
        new GameObject("door") { tag = "door" }.AddComponent<Door>();
        // The drag component has to be told which object is the ball.
        make<DragBallDirtection>("DragBallDirection").ball = ball;
        new GameObject("UICamera").AddComponent<UICamera>();
        new GameObject("CheckIsGameOver").AddComponent<CheckIsGameOver>();
        new GameObject("InitScene").AddComponent<InitScene>();
        GameSession s = new GameObject("GameSession").AddComponent<GameSession>();
        Engine.Wait(0.5f); // the drag ignores its first 12 frames
        return s;
    }

    // press on the ball, pull to (x, y), let go
    static void shoot(float x, float y)
    {
        // The first point, (640, 360), is where the press starts in every shot; the later points
        // decide the direction and power.
        foreach (var (px, py, held) in new[] { (640f, 360f, true), (x, y, true), (x, y, false) })
        {
            Input.SetMousePosition(new Vector3(px, py, 0));
            Input.SetMouseButton(0, held);
            Engine.Frame(DT);
        }
    }

    static GameObject ball => GameObject.FindGameObjectWithTag("ball");

    [Fact]
    public void shotLevelSetsUpKeeperWallAndShooter()
    {
        GameSession s = kickScene(1);
        Assert.Equal(20, GameObject.FindGameObjectWithTag("door").transform.position.z);
        Assert.Equal(19.5f, live<BaseKeeper>().transform.position.z);
        // The wall is three defenders at z 9, each with exactly one opponent AI.
        Assert.Equal(3, s.enemeys.Count(e => e.GetComponents<EnemeyPlayerAI>().Length == 1 && e.transform.position.z == 9));
        Assert.Equal(s.HoldingBallTeamMate, Assert.Single(s.teamMates));
        // The first opponent is set to follow the teammate who has the ball.
        Assert.Equal(s.HoldingBallTeamMate, GameStatus.instance.getFollowTarget(GameStatus.instance.enemeys[0].gameObject));
    }

    [Fact]
    public void shotAtTheCornerBeatsTheDivingKeeperWinsAndLeadsToTheNextLevel()
    {
        GameSession s = kickScene(1);
        shoot(600, 200);
        Assert.True(s.shooted);
        // A pull from (640, 360) to (600, 200) gives a ball speed between 25 and 35.
        Assert.InRange(ball.GetComponent<Rigidbody>().velocity.magnitude, 25, 35);
        Engine.Wait(1);
        BaseKeeper keeper = live<BaseKeeper>();
        // The shot was dragged to the left of centre, and the keeper ends up past x = 1 with its
        // animation off, which means it dived.
        Assert.True(keeper.transform.position.x > 1 && keeper.disableAni); // ran and dived
        Assert.True(s.isEnd && s.isWin);
        // A win raises the static level at once, from 1 to 2.
        Assert.Equal(2, GameSession.level);
        Engine.Wait(1.2f);
        LevelResultView v = live<LevelResultView>();
        Assert.Equal("Next level", text(v, "Panel/btn/Text"));
        v.onContinue();
        Engine.Frame(DT);
        // Continue reloads the same scene, which then runs the next level.
        Assert.Equal("KickScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void wideShotMissesWhileTheDefendersRunAndOffersARetry()
    {
        GameSession s = kickScene(2);
        // On level 2, a pull to (500, 250) sends the ball wide of the goal.
        shoot(500, 250);
        Engine.Wait(1.5f);
        Assert.False(s.isEnd); // wide of the post, still on camera
        Assert.True(s.enemeys.Exists(e => e.transform.position.z < 8.5f)); // back at the shooter
        Engine.Wait(1.5f);
        Assert.True(s.isEnd && !s.isWin);
        // A loss leaves the level at 2, so the button offers a retry instead.
        Assert.Equal(2, GameSession.level);
        Engine.Wait(1.2f);
        Assert.Equal("Retry", text(live<LevelResultView>(), "Panel/btn/Text"));
    }

    [Fact]
    public void wallDodgesAHardShotAndBlocksASoftOne()
    {
        GameSession s = kickScene(1);
        // A long straight pull, 160 pixels, is a hard shot; the wall dodges it.
        shoot(640, 200);
        Engine.Wait(0.2f);
        // The dodge is the avoid component, which is added to the wall players just after the
        // shot.
        Assert.NotEmpty(Object.FindObjectsOfType<AvoidBallAI>());
        Engine.Wait(1);
        Assert.True(s.isEnd && !s.isWin); // through the wall, at the keeper
        Assert.True(ball.transform.position.z > 19);
        Engine.Wait(1);
        Assert.Empty(Object.FindObjectsOfType<AvoidBallAI>()); // back as defenders

        s = kickScene(1);
        // A short pull, 30 pixels, is a soft shot; the wall does not dodge it, and the ball stops
        // short of the goal.
        shoot(640, 330);
        Engine.Wait(2);
        Assert.True(s.isEnd && !s.isWin);
        Assert.InRange(ball.transform.position.z, 5, 9); // at the wall, or a defender coming out
    }

    [Fact]
    public void passReachesTheMarkedTeammateWhoShootsNext()
    {
        GameSession s = kickScene(7);
        // Level 7 has two pass-range markers, one for each teammate who can receive the ball.
        Assert.Equal(2, Object.FindObjectsOfType<GetPassRange>().Length);
        s.enemeys.ForEach(e => e.transform.position = new Vector3(-30, 0, 0)); // no marker in the way
        s.teamMates[2].transform.position = new Vector3(30, 0, 0); // nor the other teammate
        GameObject mate = s.teamMates[1];
        mate.transform.position = ball.transform.position + new Vector3(8, 0, 8); // the keeper runs to cover it
        // Setting the direction, power and commit flag directly plays the pass without a drag.
        s.shootDir = mate.transform.position - ball.transform.position;
        s.powerPercent = 0.5f;
        s.powerAndDirSelected = true; // as DragBallDirtection commits it
        Engine.Wait(2);
        Assert.Equal(mate, s.HoldingBallTeamMate);
        Assert.False(s.shooted || s.isEnd);
        // When the pass arrives, the camera switches to the top view.
        Assert.NotNull(Camera.main.GetComponent<TopCam>());
        Vector3 keeper = live<BaseKeeper>().transform.position;
        Engine.Wait(1);
        Assert.Equal(keeper, live<BaseKeeper>().transform.position); // still, in his goal
        // doorW is the goal width, so the keeper stays between the posts.
        Assert.InRange(keeper.x, -Door.doorW / 2, Door.doorW / 2);
        s.teamMates.FindAll(m => m != mate).ForEach(m => m.transform.position = new Vector3(30, 0, 0));
        shoot(640, 200);
        Engine.Wait(3);
        Assert.True(s.isEnd);
    }

    [Fact]
    public void dribbleStepInTheZoneMovesTheDribblerOneOutsideEndsTheTry()
    {
        GameSession s = kickScene(8);
        GameObject dribbler = s.HoldingBallTeamMate;
        DSlider d = live<DSlider>();
        // The slider's good zone comes from the dribbler's first DribblingAI.
        Assert.Equal(dribbler.GetComponents<DribblingAI>()[0].dSliderGoodRatio, d.goodRatio);
        Input.SetMouseButton(0, true);
        Slider bar = d.GetComponentInChildren<Slider>();
        // The loop holds the button until the bar enters the good zone, stopping after 100 frames
        // at most.
        for (int i = 0; i < 100 && !d.isSucess(bar.value); i++) Engine.Frame(DT);
        Input.SetMouseButton(0, false);
        Engine.Wait(1.5f);
        // The dribbler moving more than 4 from the origin shows that a successful release moved
        // him on.
        Assert.True(Vector3.Distance(dribbler.transform.position, Vector3.zero) > 4);
        Assert.False(s.isEnd);

        d = live<DSlider>();
        Input.SetMouseButton(0, true);
        // A release after only 0.1 s is outside the good zone, so the try fails and the level is
        // lost.
        Engine.Wait(0.1f);
        Input.SetMouseButton(0, false);
        Engine.Frame(DT);
        Assert.True(s.isEnd && !s.isWin);
    }

    [Fact]
    public void tutorialPageDoneOpensTutoFinishedViewThatStartsTheCareer()
    {
        GameSession s = kickScene(5);
        // On level 5 the win does not raise the level, unlike level 1, which goes to 2.
        s.end(true, "goal"); // the dribbler's last shot scores
        Assert.Equal(5, GameSession.level);
        Engine.Wait(1.2f);
        live<TutoFinishedView>().close();
        Engine.Frame(DT);
        Assert.Equal("LeagueScene", SceneManager.GetActiveScene().name);
        // The career starts from no league data, so the league scene has to create it.
        Assert.Null(CookieForLeague.currentLeagueData);
    }

    [Fact]
    public void chooseMissionViewStartsAPageAndCloses()
    {
        ChooseMissionView v = ChooseMissionView.create();
        Engine.Frame(DT);
        Assert.Equal("Page 3", text(v, "Panel/page3/Text"));
        // Page index 2 starts the challenge mode on level 6.
        v.onPage(2);
        Engine.Frame(DT);
        Assert.Equal("KickScene", SceneManager.GetActiveScene().name);
        Assert.Equal(6, GameSession.level);
        Assert.Equal(GameMode.CHALLANGE, GameSession.mode);

        // Both views close straight away, one frame after being created, and nothing of either is
        // left.
        ChooseMissionView.create().close();
        TutoImageView.create(1).close();
        Engine.Frame(DT);
        Assert.Null(live<ChooseMissionView>());
        Assert.Null(live<TutoImageView>());
    }

    [Fact]
    public void leaderboardButtonStopsTheCupHint()
    {
        start();
        session();
        LeagueMainView.create();
        Engine.Frame(DT);
        LeagueMainView.instance.onLeaderBoard();
        // Opening the leaderboard from the league screen sets the stored cup-hint flag.
        Assert.True(Cookie.cupHint);
    }
}
