/*
 * Checks the co-op reticle and the spline tools: Bezier curves and splines, the decorator that
 * places items along a spline, the builders that sweep a ribbon, box, tube or given mesh along it,
 * the path rider, and several ambient motion scripts. Scene objects are made inside Build
 * callbacks, kept in locals, and read back after frames or seconds pass. TwoCurves gives a spline
 * with known points, so positions, directions and vertex counts can be worked out by hand. Near
 * compares them within 0.001 by default.
 */
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ToolTests : GameTest
{
    /// <summary>Two curves at (10, 0, 0): along +x to (3, 0, 0), then along +z to (3, 0, 3).</summary>
    static BezierSpline TwoCurves()
    {
        BezierSpline spline = Scenes.Obj("Spline", null, 10f).AddComponent<BezierSpline>();
        // Seven points make two cubic curves that share the fourth point, (3, 0, 0).
        spline.points = new[]
        {
            new Vector3(0f, 0f, 0f), new Vector3(1f, 0f, 0f), new Vector3(2f, 0f, 0f), new Vector3(3f, 0f, 0f),
            new Vector3(3f, 0f, 1f), new Vector3(3f, 0f, 2f), new Vector3(3f, 0f, 3f)
        };
        return spline;
    }

    static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f)
    {
        // Passes when the points lie within tolerance of each other in any direction; on failure
        // the message shows both vectors.
        Assert.True(Vector3.Distance(expected, actual) < tolerance, expected + " expected, was " + actual);
    }

    static Mesh MeshOf(Component c)
    {
        // Reads sharedMesh, so a test can compare it by reference with the mesh the MeshCollider
        // holds.
        return c.GetComponent<MeshFilter>().sharedMesh;
    }

    [Fact]
    public void Coop_SecondReticleShootsAnEnemyUntilTheGameScreenIsLeft()
    {
        ToMenu();
        // Co-op is switched on before the level starts, so the game screen's second reticle shows.
        Singleton<Screens>.instance.coopMode = true;
        Play(1);
        ReticleController coop = ((GameScreen)Top).coop;
        Assert.True(coop.reticle.gameObject.activeSelf);

        // From the middle of the screen the shot passes its own runner.
        Press("Fire2");
        LineRenderer laser = Object.FindObjectOfType<CoopLaser>().GetComponent<LineRenderer>();
        // With the reticle centred, the laser ends more than 1 ahead of its own runner.
        Assert.True(laser.positions[1].z > GameManager.instance.player.transform.position.z + 1f);

        Input.SetAxis("Horizontal2", 1f);
        Wait(0.7f);
        Transform cam = Camera.main.transform;
        // Holding the second horizontal axis for 0.7 s moves the reticle right. The target is
        // placed 10 along the camera's view turned 45 degrees to the right, since (1, 0, 1) is
        // taken in camera space.
        Vector3 aim = cam.position + cam.rotation * new Vector3(1f, 0f, 1f).normalized * 10f;
        Build(() =>
        {
            GameObject enemy = Scenes.Box("Target", aim, Vector3.one * 2f, false);
            enemy.tag = "Enemy";
            enemy.layer = Scenes.EnemyLayer;
            enemy.AddComponent<Rigidbody>().isKinematic = true;
            enemy.AddComponent<NoShotEnemy>();
        });
        Press("Fire2");

        // One shot kills it, and the laser now ends within 2 of the aim point.
        Assert.Equal(1, Singleton<UIManager>.instance.endScore["Enemy"]);
        laser = Object.FindObjectOfType<CoopLaser>().GetComponent<LineRenderer>();
        Assert.True(Vector3.Distance(laser.positions[1], aim) < 2f);

        Press("Start");
        // Pausing pushes the pause screen and hides the reticle.
        Assert.IsType<PauseScreen>(Top);
        Assert.False(coop.reticle.gameObject.activeSelf);
    }

    [Fact]
    public void SplineTools_CurvesDecoratorAndMeshes()
    {
        ToMenu();
        BezierCurve curve = null;
        BezierSpline spline = null;
        SplineDecorator decorator = null;
        SplineMesh ribbon = null;
        SplineSquareMesh square = null;
        SplineSquareMesh thin = null;
        SplineTubeMesh tube = null;
        SplineExtrudeMesh extrude = null;
        Build(() =>
        {
            curve = new GameObject("Curve").AddComponent<BezierCurve>();
            curve.points = new[] { Vector3.zero, new Vector3(0f, 0f, 1f), new Vector3(1f, 0f, 2f), new Vector3(2f, 0f, 2f) };
            spline = TwoCurves();
            decorator = spline.gameObject.AddComponent<SplineDecorator>();
            decorator.spline = spline;
            decorator.frequency = 2;
            decorator.lookForward = true;
            decorator.items = new[] { Engine.MakePrefab(new GameObject("Lamp")).transform };

            ribbon = new GameObject("Ribbon").AddComponent<SplineMesh>();
            ribbon.spline = spline;
            ribbon.stepSize = 4;
            ribbon.width = 1f;
            ribbon.scale = 1f;
            ribbon.recalculate = true;
            SplineSquareMesh Square(string name, int stepSize)
            {
                SplineSquareMesh built = new GameObject(name).AddComponent<SplineSquareMesh>();
                built.spline = spline;
                built.stepSize = stepSize;
                built.width = 1f;
                built.scale = 1f;
                built.height = 1f;
                built.recalculate = true;
                return built;
            }
            square = Square("Square", 4);
            thin = Square("Thin", 1);
            tube = new GameObject("Tube").AddComponent<SplineTubeMesh>();
            tube.spline = spline;
            tube.stepSize = 4;
            tube.radius = 0.5f;
            tube.scale = 1f;
            tube.recalculate = true;
            extrude = new GameObject("Extrusion").AddComponent<SplineExtrudeMesh>();
            extrude.spline = spline;
            extrude.stepSize = 4;
            extrude.scale = 1f;
            extrude.srcMesh = new Mesh();
            extrude.srcMesh.vertices = new[] { Vector3.zero, Vector3.up, Vector3.right };
            extrude.srcMesh.triangles = new[] { 0, 1, 2 };
            extrude.recalculate = true;
        });
        Frames(1);

        // At t 0.5 the cubic weights are 1/8, 3/8, 3/8 and 1/8: x = 3/8 + 2/8 = 0.625 and z = 3/8
        // + 6/8 + 2/8 = 1.375. At t 1 the direction follows the last pair, from (1, 0, 2) to (2,
        // 0, 2), which is +x.
        Near(new Vector3(0.625f, 0f, 1.375f), curve.GetPoint(0.5f));
        Near(Vector3.right, curve.GetDirection(1f));

        decorator.DecorateSpline();
        // With frequency 2 and one item, two children are placed. The second is at the second
        // curve's start, (13, 0, 0), facing +z, and DeleteSpline removes both.
        Assert.Equal(2, spline.transform.childCount);
        Near(new Vector3(13f, 0f, 0f), spline.transform.GetChild(1).position);
        Near(Vector3.forward, spline.transform.GetChild(1).forward);
        decorator.DeleteSpline();
        Assert.Equal(0, spline.transform.childCount);

        // Four samples from the spline's start to its end, each a pair a half-width either side.
        Mesh mesh = MeshOf(ribbon);
        Assert.Equal(8, mesh.vertices.Length);
        // 18 indices are three quads of two triangles between the four pairs. The first vertex is
        // 1 off the spline in z because the spline starts along +x, and the last pair is 2 apart,
        // centred on (13, 0, 3).
        Assert.Equal(18, mesh.triangles.Length);
        Assert.Equal(1f, Mathf.Abs(mesh.vertices[0].z), 4);
        Near(new Vector3(10f, 0f, 0f), (mesh.vertices[0] + mesh.vertices[1]) / 2f);
        Near(new Vector3(13f, 0f, 3f), (mesh.vertices[6] + mesh.vertices[7]) / 2f);
        Assert.Equal(2f, Vector3.Distance(mesh.vertices[6], mesh.vertices[7]), 4);
        // The collider holds the same mesh object the filter does.
        Assert.Same(mesh, ribbon.GetComponent<MeshCollider>().sharedMesh);
        // BackFace doubles the mesh once a rebuild.
        ribbon.BackFace();
        ribbon.BackFace();
        Assert.Equal(16, mesh.vertices.Length);
        Assert.Equal(36, mesh.triangles.Length);

        // The square mesh: the floor strip at the spline, then the top strip a height above it,
        // three quads each, every vertex used.
        Vector3[] squareVertices = MeshOf(square).vertices;
        Assert.Equal(16, squareVertices.Length);
        // The first eight vertices are at y 0, and each top vertex is exactly one above its floor
        // vertex. The 36 indices use all 16 vertices, and the second half refers only to the top
        // strip.
        for (int i = 0; i < 8; i++)
        {
            Assert.Equal(0f, squareVertices[i].y, 4);
            Near(squareVertices[i] + Vector3.up, squareVertices[i + 8]);
        }
        int[] squareTriangles = MeshOf(square).triangles;
        Assert.Equal(36, squareTriangles.Length);
        Assert.Equal(16, new System.Collections.Generic.HashSet<int>(squareTriangles).Count);
        Assert.All(squareTriangles[18..], index => Assert.InRange(index, 8, 15));
        // One sample: a pair of points a strip, and no quad.
        Assert.Equal(4, MeshOf(thin).vertices.Length);
        // Rings of three around the four samples, at the radius, the last at the spline's end; the
        // collider has the tube from its first rebuild.
        Assert.Equal(12, MeshOf(tube).vertices.Length);
        Assert.Equal(0.5f, Vector3.Distance(MeshOf(tube).vertices[0], new Vector3(10f, 0f, 0f)), 4);
        Assert.Equal(0.5f, Vector3.Distance(MeshOf(tube).vertices[11], new Vector3(13f, 0f, 3f)), 4);
        Assert.Same(MeshOf(tube), tube.GetComponent<MeshCollider>().sharedMesh);
        Assert.Same(MeshOf(square), square.GetComponent<MeshCollider>().sharedMesh);
        // The triangle's three edges swept through four sections, and its two caps.
        Assert.Equal(30, MeshOf(extrude).vertices.Length);
        Assert.Equal(60, MeshOf(extrude).triangles.Length);
        Assert.Same(MeshOf(extrude), extrude.GetComponent<MeshCollider>().sharedMesh);
    }

    [Fact]
    public void Spline_HalfwayOverTwoCurvesIsTheSecondCurvesStart()
    {
        ToMenu();
        BezierSpline spline = null;
        Build(() => spline = TwoCurves());
        // With two curves, t 0.5 is the start of the second curve. t 0.25 is the middle of the
        // first, whose points are evenly spaced along x, so it lies 1.5 past x 10. t 1 is the last
        // point.
        Near(new Vector3(13f, 0f, 0f), spline.GetPoint(0.5f));
        Near(Vector3.forward, spline.GetDirection(0.5f));
        Near(new Vector3(11.5f, 0f, 0f), spline.GetPoint(0.25f));
        Near(new Vector3(13f, 0f, 3f), spline.GetPoint(1f));
    }

    /// <summary>A straight one-curve spline from x 11 to 14, one pass a second: where the rider is at 1.2 s and 2.2 s.</summary>
    [Theory]
    [InlineData(SplinePathMode.Once, 14f, 14f)]
    [InlineData(SplinePathMode.Loop, 11.6f, 11.6f)]
    [InlineData(SplinePathMode.PingPong, 13.4f, 11.6f)]
    public void SplinePath_ModesAtTheirEnds(SplinePathMode mode, float x1, float x2)
    {
        // The rider covers the 3 from x 11 to 14 in one second, so 0.2 s is 0.6. Once stops at 14.
        // Loop is 0.2 into a new pass at both times, so 11.6. PingPong at 1.2 s is 0.2 into the
        // way back, 14 − 0.6 = 13.4, and at 2.2 s 0.2 into the next forward pass, 11.6.
        ToMenu();
        SplinePath path = null;
        Build(() =>
        {
            BezierSpline spline = Scenes.Obj("Spline", null, 10f).AddComponent<BezierSpline>();
            spline.Reset();
            path = new GameObject("Rider").AddComponent<SplinePath>();
            path.spline = spline;
            path.duration = 1f;
            path.mode = mode;
        });
        Wait(1.2f);
        Assert.Equal(x1, path.transform.position.x, 0.1);
        Wait(1f);
        Assert.Equal(x2, path.transform.position.x, 0.1);
    }

    [Fact]
    public void AmbientMotion()
    {
        Play(1);
        Transform player = GameManager.instance.player.transform;
        BackgroundScroll scroll = null;
        BoomboxPulse pulse = null;
        Image intro = null;
        SpinSkull skull = null;
        BoatMovement boat = null;
        RotateFloor board = null;
        Build(() =>
        {
            skull = new GameObject("Skull").AddComponent<SpinSkull>();
            boat = Scenes.Obj("Boat", null, -100f, 5f, 0f).AddComponent<BoatMovement>();
            // Off the level's floor: ground at y 0, then a step up to 0.2 under the board's nose.
            Scenes.Box("Low", new Vector3(-50f, -0.5f, 0f), new Vector3(2f, 1f, 2f), false);
            Scenes.Box("High", new Vector3(-50f, -0.3f, 2f), new Vector3(2f, 1f, 2f), false);
            board = Scenes.Obj("Board", null, -50f, 1f, 1f).AddComponent<RotateFloor>();
            CheckPoint keys = new GameObject("CheckPoint").AddComponent<CheckPoint>();
            keys.player = player;
            // Nine spots one apart from z 40 to 48, so the fifth is at z 44.
            keys.pos = new Transform[9];
            for (int i = 0; i < 9; i++)
            {
                keys.pos[i] = Scenes.Obj("Pos" + i, null, 0f, 1f, 40f + i).transform;
            }
        });

        // Key 5 puts the player on the fifth spot.
        Press("Alpha5");
        Near(new Vector3(0f, 1f, 44f), player.position);
        // The boat bobs within its range of its rest, a little a step.
        Vector3 rest = new Vector3(-100f, 5f, 0f);
        Vector3 last = boat.transform.position;
        // For 99 frames the boat must stay within 1 of its rest on each axis and move less than
        // 0.2 between frames.
        for (int i = 0; i < 99; i++)
        {
            Frames(1);
            Vector3 at = boat.transform.position;
            Assert.True(Mathf.Abs(at.x - rest.x) <= 1f && Mathf.Abs(at.y - rest.y) <= 1f && Mathf.Abs(at.z - rest.z) <= 1f);
            Assert.True(Vector3.Distance(at, last) < 0.2f);
            last = at;
        }
        // By then the skull has turned 40 degrees from +z, and the board's nose points up over the
        // step.
        Assert.Equal(40f, Vector3.Angle(Vector3.forward, skull.transform.forward), 1);
        Assert.True(board.transform.forward.y > 0.15f);

        // A feed from the pickups on the way rises and fades, then goes.
        PopUp feed = Object.FindObjectOfType<PopUp>();
        float y = feed.transform.position.y;
        float alpha = feed.GetComponent<Text>().color.a;
        Frames(1);
        // One frame on, the feed is higher and fainter; 1.5 s later it has been destroyed.
        Assert.True(feed.transform.position.y > y && feed.GetComponent<Text>().color.a < alpha);
        Wait(1.5f);
        Assert.True(feed == null);

        // Paused, the rest goes on in real time.
        Press("Start");
        Build(() =>
        {
            scroll = Scenes.Obj("Background", null, 0f, 0f, 1000f).AddComponent<BackgroundScroll>();
            pulse = new GameObject("Boombox").AddComponent<BoomboxPulse>();
            intro = new GameObject("BoostIntro").AddComponent<Image>();
            intro.gameObject.AddComponent<Boostinto>();
        });
        Wait(1f);
        // After 1 s of pause the boombox's first blend shape is about 6 and the intro is fully
        // opaque.
        Assert.Equal(6f, pulse.boombox.blendShapes[0], 0.2);
        Assert.Equal(1f, intro.color.a);
        Wait(9f);
        // Halfway out at 10 s, the intro faded; it fades again once shown anew.
        Near(new Vector3(250f, 250f, 1000f), scroll.transform.position, 1f);
        Assert.Equal(0f, intro.color.a);
        // The intro is reset to white and re-enabled to show that it fades out again, and the
        // boombox weight is then between 80 and 99.
        intro.color = Color.white;
        intro.gameObject.SetActive(false);
        intro.gameObject.SetActive(true);
        Wait(8f);
        Assert.Equal(0f, intro.color.a);
        Assert.InRange(pulse.boombox.blendShapes[0], 80f, 99f);
        // Out at 20 s, the background is on its way back at 22 s.
        Wait(4f);
        Assert.InRange(scroll.transform.position.y, 445f, 465f);
    }
}
