/*
 * Builds small GameObject trees and advances frames to check scene path lookup, two tweens, the
 * loading dots, animator grouping, billboards, particle dissolve, typed runtime values and atlas
 * UV stepping. Expected positions and counts follow from the frame time: the Bezier case reaches
 * its midpoint in 15 frames of a 1-second tween, so a frame there is about 1/30 s, while the dot
 * test sets it to one second.
 */
using core;
using UnityEngine;

/// <summary>
/// Scene path data, UI tweens, the loading dots and the render helpers, driven through the engine stand-in.
/// </summary>
public class PartsTests : EngineTest
{
    /// <summary>
    /// Float tween and rotation math never lands exactly, so vectors count as equal when their
    /// distance is under 1e-3.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + ", was " + actual);
    }

    [Fact]
    public void ScenePathsAnswerEitherDirectionAndNullForAnUnknownPair()
    {
        ScenePaths paths = new ScenePaths();
        ScenePathData route = new ScenePathData { points = { new Vector2(1, 2), new Vector2(3, 4) }, length = 2.8f };
        ScenePathData empty = new ScenePathData { points = null };
        // Keys and paths pair by index. "5_6" has no third path, so its lookup must return null
        // and not throw.
        paths.key.AddRange(new[] { "3_7", "1_2", "5_6" });
        paths.paths.AddRange(new[] { route, empty });

        Assert.Same(route.points, paths.GetPath(3, 7));
        // The pair is matched in either order, so 7,3 finds the "3_7" entry.
        Assert.Same(route.points, paths.GetPath(7, 3));
        Assert.Same(route, paths.GetPathData(7, 3));
        // An entry with null points gives null from GetPath, while GetPathData still returns the
        // entry itself.
        Assert.Null(paths.GetPath(1, 2));
        Assert.Same(empty, paths.GetPathData(2, 1));
        Assert.Null(paths.GetPathData(5, 6));
        Assert.Null(paths.GetPath(4, 9));
    }

    [Fact]
    public void TweenBezierMovesAlongItsCurveAndEndsOnTheLastPoint()
    {
        GameObject go = new GameObject("tween");
        Vector3[] points = { new Vector3(0, 0, 0), new Vector3(10, 10, 0), new Vector3(20, 0, 0) };
        TweenBezier tween = TweenBezier.Begin(go, 1f, points);
        RunFrames(15);
        // At half the duration the quadratic curve gives x = 0.25·0 + 0.5·10 + 0.25·20 = 10 and y
        // = 0.5·10 = 5.
        Near(new Vector3(10, 5, 0), go.transform.localPosition);
        RunFrames(15);
        Near(points[2], go.transform.localPosition);
        Assert.False(tween.enabled);

        GameObject parent = new GameObject("parent");
        parent.transform.position = new Vector3(100, 0, 0);
        go.transform.parent = parent.transform;
        // A zero duration places the object at once. The true flag makes the points world
        // positions: world (20,0,0) minus the parent's (100,0,0) gives local (-80,0,0).
        TweenBezier.Begin(go, 0f, points, true);
        Near(points[2], go.transform.position);
        Near(new Vector3(-80, 0, 0), go.transform.localPosition);
    }

    [Fact]
    public void TweenBezierWithoutPointsThrows()
    {
        Assert.Throws<InvalidOperationException>(() => TweenBezier.Begin(new GameObject("tween"), 0f, null));
    }

    [Fact]
    public void TweenBounceTogglesBetweenScaleAndFromScale()
    {
        TweenBounce bounce = new GameObject("bounce").AddComponent<TweenBounce>();
        bounce.scale = new Vector3(2, 2, 2);
        bounce.fromScale = Vector3.one;
        bounce.duration = 0.5f;

        // Each Toggle flips direction and swaps in the matching curve on the TweenScale. 16 frames
        // outlast the 0.5 s duration.
        bounce.Toggle();
        Assert.Same(bounce.forwordAnimationCurve, bounce.GetComponent<TweenScale>().animationCurve);
        RunFrames(16);
        Near(bounce.scale, bounce.transform.localScale);
        bounce.Toggle();
        Assert.Same(bounce.backwordAnimationCurve, bounce.GetComponent<TweenScale>().animationCurve);
        RunFrames(16);
        Near(Vector3.one, bounce.transform.localScale);
    }

    [Fact]
    public void DotLightsOneChildASecondClearsThemAndGoesAfter120Ticks()
    {
        // Dot.Dots is static, so it is emptied before building; otherwise Lit would also see dots
        // from earlier runs.
        Dot.Dots.Clear();
        GameObject dots = new GameObject("dots");
        for (int i = 0; i < 3; i++) new GameObject("dot" + i).transform.parent = dots.transform;
        dots.AddComponent<Dot>();
        Engine.frameTime = 1f;

        string Lit() => string.Concat(Dot.Dots.Select(d => d.activeInHierarchy ? "1" : "0"));
        Assert.Equal("000", Lit());
        List<string> seen = new List<string>();
        for (int i = 0; i < 5; i++)
        {
            RunFrames(1);
            seen.Add(Lit());
        }
        // One more child lights each second. The fourth second clears all three and the cycle
        // restarts.
        Assert.Equal(new[] { "100", "110", "111", "000", "100" }, seen);
        // 5 + 114 = 119 frames keep the object alive, and the 120th destroys it.
        RunFrames(114);
        Assert.NotNull(GameObject.Find("dots"));
        RunFrames(1);
        Assert.Null(GameObject.Find("dots"));

        GameObject again = new GameObject("dots");
        for (int i = 0; i < 2; i++) new GameObject("dot" + i).transform.parent = again.transform;
        again.AddComponent<Dot>();
        RunFrames(3);
        // Dots now lists only the two new children, and neither is lit three frames in.
        Assert.Equal("00", Lit());
    }

    [Fact]
    public void AnimationObjectPlaysPausesAndStopsEveryAnimatorUnderIt()
    {
        GameObject root = new GameObject("model");
        Animator body = root.AddComponent<Animator>();
        GameObject arm = new GameObject("arm");
        arm.transform.parent = root.transform;
        Animator armAnimator = arm.AddComponent<Animator>();
        AnimationObject animation = new AnimationObject(root);
        Animator[] both = { body, armAnimator };

        animation.Pause();
        Assert.All(both, a => Assert.False(a.enabled));
        // Play with no name starts DEFAULT_CLIP_NAME on both the root animator and the child's.
        animation.Play();
        Assert.All(both, a => Assert.True(a.enabled && a.GetCurrentAnimatorStateInfo(0).IsName(AnimationObject.DEFAULT_CLIP_NAME)));
        animation.Play("Run");
        animation.Stop();
        Assert.All(both, a => Assert.True(!a.enabled && a.GetCurrentAnimatorStateInfo(0).IsName("Run")));
        // Stop disables the animators but keeps the current state, so a later Play with no name
        // resumes "Run" rather than the default clip.
        animation.Play();
        Assert.All(both, a => Assert.True(a.enabled && a.GetCurrentAnimatorStateInfo(0).IsName("Run")));
    }

    [Fact]
    public void BillboardsFaceTheCameraAndKeepTheirOffsetOnItsSide()
    {
        BillBoardActor actor = new GameObject("actor").AddComponent<BillBoardActor>();
        GameObject foot = new GameObject("foot");
        foot.transform.position = new Vector3(0, 0, 10);
        BillBoardActionEx label = new GameObject("label").AddComponent<BillBoardActionEx>();
        label.transform.parent = foot.transform;
        label.offset = new Vector3(0, 1, -1);
        // With no camera the actor keeps its forward axis and no NullReferenceException may be
        // logged.
        RunFrames(1);
        Near(new Vector3(0, 0, 1), actor.transform.rotation * new Vector3(0, 0, 1));
        Assert.False(Logged("NullReferenceException"));

        GameObject eye = new GameObject("camera");
        eye.AddComponent<Camera>();
        eye.transform.position = new Vector3(10, 0, 10);
        eye.transform.rotation = Quaternion.LookRotation(new Vector3(-1, 0, 0));
        RunFrames(1);

        // The actor takes the camera's forward (-1,0,0). The label's offset is applied along the
        // camera's axes: y = 1 up, and z = -1 against forward gives +1 in x, so foot (0,0,10)
        // becomes (1,1,10).
        Near(new Vector3(-1, 0, 0), actor.transform.rotation * new Vector3(0, 0, 1));
        Near(new Vector3(1, 1, 10), label.transform.position);
    }

    [Fact]
    public void ParticleDissolveFollowsTheFirstParticleWhileVisible()
    {
        GameObject fx = new GameObject("fx");
        fx.AddComponent<ParticleDissolve>();
        ParticleSystem particles = fx.GetComponent<ParticleSystem>();
        Material material = fx.GetComponent<Renderer>().material;
        particles.SetParticles(new[] { new ParticleSystem.Particle { startLifetime = 2f, lifetime = 1f } }, 1);
        RunFrames(1);
        // Before OnBecameVisible the threshold stays 0 even though a live particle exists.
        Assert.Equal(0f, material.GetFloat("_Threshold"));

        fx.SendMessage("OnBecameVisible");
        RunFrames(1);
        Assert.Equal(0.7f, material.GetFloat("_Threshold"), 4);
        particles.SetParticles(new[] { new ParticleSystem.Particle { startLifetime = 0f, lifetime = 0f } }, 1);
        RunFrames(1);
        // A particle with zero start lifetime leaves the last threshold unchanged.
        Assert.Equal(0.7f, material.GetFloat("_Threshold"), 4);

        fx.SendMessage("OnBecameInvisible");
        particles.SetParticles(new[] { new ParticleSystem.Particle { startLifetime = 2f, lifetime = 0f } }, 1);
        RunFrames(1);
        // Once invisible, updates stop and the new particle has no effect.
        Assert.Equal(0.7f, material.GetFloat("_Threshold"), 4);
    }

    [Fact]
    public void RealTimeValueParsesTypedRowsAndKeepsTheFirstDefault()
    {
        RealTimeValue values = RealTimeValue.inst;
        values.Setup(new List<string[]>
        {
            new[] { "speed", "1.5", "System.Single" },
            new[] { "on", "true", "System.Boolean" },
            new[] { "count", "3", "System.Int32" },
            new[] { "count", "x", "System.Int32" },
            new[] { "name", "hero", "System.String" },
            new[] { "short", "1" },
            new[] { "big", "1", "System.Double" },
        });

        // For the duplicated "count" row the first parsed value, 3, is kept, and the unparsable
        // "x" is only logged.
        Assert.Equal((1.5f, true, 3, "hero"), (values.V<float>("speed"), values.V<bool>("on"), values.V<int>("count"), values.V<string>("name")));
        // A row with fewer than three columns and a row of an unsupported type are both left out
        // of Data.
        Assert.False(values.Data.ContainsKey("short") || values.Data.ContainsKey("big"));
        Assert.Contains("[RealTime err parse]  x", Logs);
        Assert.Contains("[RealTime err parse]  err type: System.Double", Logs);
        Assert.Equal(7, values.V("missing", 7));
        // The first default is stored under the key, so the later call with 9 still returns 7.
        Assert.Equal(7, values.V("missing", 9));
        // The value is stored as a boxed int and is not converted, so reading it as float throws.
        Assert.Throws<InvalidCastException>(() => values.V<float>("count"));

        values.Add("level", "System.Int32");
        values.Add("level", "System.String");
        // Add with only a type name stores that type's default, 0. A second Add for the key logs
        // and keeps the first.
        Assert.Equal(0, values.V<int>("level"));
        Assert.Contains("已经有了Key：level", Logs);
    }

    [Fact]
    public void AtlasAnimationStepsItsUvOffsetLoopingOrStopping()
    {
        GameObject sheet = new GameObject("sheet");
        Material material = sheet.AddComponent<Renderer>().material;
        AtlasAnimation atlas = sheet.AddComponent<AtlasAnimation>();
        atlas.row = 2;
        atlas.column = 4;
        atlas.xOffset = 0.25f;
        atlas.duration = 2;
        List<string> offsets = new List<string>();
        for (int i = 0; i < 20; i++)
        {
            RunFrames(1);
            offsets.Add(material.mainTextureOffset.ToString());
        }
        // Scale is 1/column by 1/row, and the offset advances by xOffset = 0.25 across a row.
        Assert.Equal("(0.2, 0.5)", material.mainTextureScale.ToString());
        Assert.Equal("(0.0, 0.5)", offsets[0]);
        Assert.Equal("(0.2, 0.5)", offsets[2]);
        // Each cell holds for two frames here: frame 8 is cell 4, the first cell of the lower row
        // at y = 0.
        Assert.Equal("(0.0, 0.0)", offsets[8]);
        Assert.Equal("(0.8, 0.0)", offsets[14]);
        // Cell 7 (x 0.75) is the last one, and frame 16 wraps back to the first cell while loop is
        // on.
        Assert.Equal("(0.0, 0.5)", offsets[16]);

        atlas.loop = false;
        RunFrames(20);
        // With loop off the animation stops on the last cell, and isStop keeps it there.
        Assert.Equal("(0.8, 0.0)", material.mainTextureOffset.ToString());
        atlas.isStop = true;
        RunFrames(20);
        Assert.Equal("(0.8, 0.0)", material.mainTextureOffset.ToString());
    }
}
