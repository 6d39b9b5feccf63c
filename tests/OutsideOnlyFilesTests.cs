/*
 * Tests the game's self-contained components, each built on a bare GameObject and driven by the
 * test engine's frames and waits. A test sets a public field or calls a public method, advances
 * time, then reads what the component wrote to its own or a sibling component. The asserted
 * numbers record the expected behaviour: dash tiling per length, eased camera moves, half-star
 * counts and a spin axis. A few checks go through a static singleton or PlayerPrefs, such as the
 * loading screen's instance and the hint's saved key.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// The game's files that need only outside code, each doing its job through the frame loop.
public class OutsideOnlyFilesTests : GameTest
{
    /// <summary>
    /// Builds a one-object host named after T, with the listed component types added before T so
    /// they already exist when T is added.
    /// </summary>
    static T Make<T>(params System.Type[] before) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        foreach (var t in before) go.AddComponent(t);
        return go.AddComponent<T>();
    }

    [Fact]
    public void DashLine_SpansBothPoints_TilesByLength_AndScrolls()
    {
        var dash = Make<DashLine>(typeof(LineRenderer));
        var line = dash.GetComponent<LineRenderer>();
        // A 4-unit line along x is expected to run from the origin to (4,0,0), fade from full
        // alpha to zero, and tile its texture 20 times.
        dash.setPos(Vector3.zero, new Vector3(4, 0, 0));

        Assert.Equal(new Vector3(4, 0, 0), line.GetPosition(1));
        Assert.Equal(1f, line.startColor.a);
        Assert.Equal(0f, line.endColor.a);
        // across the z axis the tiling doubles: 4 * 5 * 0.5 * 2
        Assert.Equal(20f, line.material.mainTextureScale.x, 3);
        // A line of the same length along z tiles at 10, half the value along x.
        dash.setPos(Vector3.zero, new Vector3(0, 0, 4));
        Assert.Equal(10f, line.material.mainTextureScale.x, 3);

        // The texture offset tracks the clock at -2 per second, so after one second it sits just
        // below -1.9.
        Engine.Wait(1f);
        Assert.Equal(-Time.time * 2f, line.material.mainTextureOffset.x, 3);
        Assert.True(line.material.mainTextureOffset.x < -1.9f);
    }

    [Fact]
    public void TopCam_EasesTowardTheDisabledTarget_WithoutArriving()
    {
        var cam = Make<TopCam>(typeof(Camera));
        var target = Make<Camera>();
        target.transform.position = new Vector3(10, 0, 0);
        target.transform.rotation = Quaternion.Euler(0, 90, 0);
        target.orthographicSize = 15;

        // Handing the target to startLerp disables the target camera, so only the easing camera
        // renders.
        cam.startLerp(target);
        Assert.False(target.enabled);

        // From the origin, one 0.1 s frame covers 2 of the 10 units to the target, so the move
        // eases rather than snapping.
        Engine.Frame(0.1f);
        Assert.Equal(2f, cam.transform.position.x, 3);
        Assert.Equal(6f, cam.GetComponent<Camera>().orthographicSize, 3);

        // After 5 s the camera is within a tenth of the target but never exactly on it, and the
        // size stays short of 15.
        Engine.Wait(5f);
        float x = cam.transform.position.x;
        Assert.InRange(x, 9.9f, 9.99999f);
        Assert.True(Quaternion.Angle(cam.transform.rotation, target.transform.rotation) < 1f);
        Assert.InRange(cam.GetComponent<Camera>().orthographicSize, 12f, 14.99f);
    }

    [Fact]
    public void StageLoading_ShowsMessage_AndIsBusyFlagWhileAlive()
    {
        var loading = StageLoading.create("Simulating");
        // The singleton is expected to be set by the first frame and cleared one frame after its
        // object is destroyed.
        Engine.Frame(0.1f);
        Assert.Same(loading, StageLoading.instance);
        Assert.Equal("Simulating", loading.txt.text);

        loading.updateMsg("Round 2");
        Assert.Equal("Round 2", loading.txt.text);

        Object.Destroy(loading.gameObject);
        Engine.Frame(0.1f);
        Assert.Null(StageLoading.instance);
    }

    [Fact]
    public void SwithReplayCamHint_FirstTapHidesIt_ForLaterSessionsToo()
    {
        var hint = Make<SwithReplayCamHint>();
        Engine.Frame(0.1f);
        Assert.True(hint.gameObject.activeSelf);

        // The first mouse-down hides the hint and records the PlayerPrefs key.
        Input.SetMouseButton(0, true);
        Engine.Frame(0.1f);
        Assert.False(hint.gameObject.activeSelf);
        Assert.True(PlayerPrefs.HasKey("SwithReplayCamHint"));

        // The button is released before the second hint is made, so only the saved key can hide
        // that one.
        Input.SetMouseButton(0, false);
        var next = Make<SwithReplayCamHint>();
        Engine.Frame(0.1f);
        Assert.False(next.gameObject.activeSelf);
    }

    [Fact]
    public void TeamStarBar_ShowsHalfStars_ClampedToFive()
    {
        var bar = Make<TeamStarBar>();
        bar.fullStar = Resources.Load<Sprite>("full");
        bar.halfStar = Resources.Load<Sprite>("half");
        bar.emptyStar = Resources.Load<Sprite>("empty");
        for (int i = 0; i < 5; i++) new GameObject("s" + i).AddComponent<Image>().transform.SetParent(bar.transform, false);
        Sprite At(int i) => bar.transform.GetChild(i).GetComponent<Image>().sprite;

        // star counts half-stars: 7 gives three full stars, one half and one empty.
        bar.star = 7;
        Assert.Equal(new[] { bar.fullStar, bar.fullStar, bar.fullStar, bar.halfStar, bar.emptyStar },
            new[] { At(0), At(1), At(2), At(3), At(4) });

        // Values past 10 or below 0 clamp, so 14 fills the last slot and -3 empties the first.
        bar.star = 14;
        Assert.Same(bar.fullStar, At(4));
        bar.star = -3;
        Assert.Same(bar.emptyStar, At(0));
    }

    [Fact]
    public void TestAngleVel_SpinsAboutLocalX()
    {
        var spin = Make<TestAngleVel>(typeof(Rigidbody));
        // Turned 90° about y, local x points along world -z, so a unit spin about local x reads as
        // (0, 0, -1).
        spin.transform.rotation = Quaternion.Euler(0, 90, 0);
        Engine.Frame(0.1f);
        Vector3 w = spin.GetComponent<Rigidbody>().angularVelocity;
        Assert.Equal(-1f, w.z, 3);
        Assert.Equal(1f, w.magnitude, 3);
    }

    [Fact]
    public void PermissionAsker_AsksOnce_ThenAnswersFromTheGrant()
    {
        Assert.False(PermissionAsker.hasPermission(AN_Permission.WRITE_EXTERNAL_STORAGE));
        bool? first = null, second = null;
        // Here the request is granted at once, so the callback gets true and the permission is
        // held. Other permissions stay ungranted.
        PermissionAsker.ask(AN_Permission.WRITE_EXTERNAL_STORAGE, p => first = p);
        Assert.True(first);
        Assert.True(PermissionAsker.hasPermission(AN_Permission.WRITE_EXTERNAL_STORAGE));
        Assert.False(PermissionAsker.hasPermission(AN_Permission.READ_PHONE_STATE));

        // Asking again for a held permission still reports true.
        PermissionAsker.ask(AN_Permission.WRITE_EXTERNAL_STORAGE, p => second = p);
        Assert.True(second);
    }
}
