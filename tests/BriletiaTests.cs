using System;
using System.Collections.Generic;
using System.IO;
using Briletia.Attributes;
using Briletia.Cameras;
using Briletia.Extensions;
using Briletia.Helpers;
using Briletia.Sound;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Briletia's library jobs through their public calls, and ExampleWheelController.
/// </summary>
public class BriletiaTests : EngineTest
{
    #region Math and ranges

    [Fact]
    public void EasingClampsAndEndsExactlyOnZeroAndOne()
    {
        foreach (InterpolationTypes type in Enum.GetValues(typeof(InterpolationTypes)))
        {
            Assert.Equal(0f, BriletiaMath.ApplyLerp(-1, type));
            Assert.Equal(0f, BriletiaMath.ApplyLerp(0, type));
            Assert.Equal(1f, BriletiaMath.ApplyLerp(1, type));
            Assert.Equal(1f, BriletiaMath.ApplyLerp(2, type));
        }
        // The expected values are the curves at t: 3t²−2t³ at 0.25 gives 0.1875 − 0.03125 =
        // 0.15625, 6t⁵−15t⁴+10t³ gives 0.103516, Squared 0.5² = 0.25, InverseSquared 1 − 0.5² =
        // 0.75, Cubic 0.125, InverseCubic 0.875, Sin sin(π/4) ≈ 0.707107 and InverseSin 1 −
        // cos(π/4) ≈ 0.292893.
        Assert.Equal(0.5f, BriletiaMath.ApplyLerp(0.5f, InterpolationTypes.Smooth), 5);
        Assert.Equal(0.15625f, BriletiaMath.ApplyLerp(0.25f, InterpolationTypes.Smooth), 5);
        Assert.Equal(0.103516f, BriletiaMath.ApplyLerp(0.25f, InterpolationTypes.Smoother), 5);
        Assert.Equal(0.25f, BriletiaMath.ApplyLerp(0.5f, InterpolationTypes.Squared), 5);
        Assert.Equal(0.75f, BriletiaMath.ApplyLerp(0.5f, InterpolationTypes.InverseSquared), 5);
        Assert.Equal(0.125f, BriletiaMath.ApplyLerp(0.5f, InterpolationTypes.Cubic), 5);
        Assert.Equal(0.875f, BriletiaMath.ApplyLerp(0.5f, InterpolationTypes.InverseCubic), 5);
        Assert.Equal(0.707107f, BriletiaMath.ApplyLerp(0.5f, InterpolationTypes.Sin), 5);
        Assert.Equal(0.292893f, BriletiaMath.ApplyLerp(0.5f, InterpolationTypes.InverseSin), 5);
        Assert.Equal(15f, BriletiaMath.Lerp(10f, 20f, 0.5f, InterpolationTypes.Linear));
    }

    [Fact]
    public void IntLerpRoundsAsAsked()
    {
        // 10 × 0.26 = 2.6 rounds to 3 or floors to 2, and 10 × 0.21 = 2.1 ceils to 3; IntRange(10,
        // 0) is expected to read as 0..10, so 0.75 gives 7.5, expected as 8.
        Assert.Equal(3, BriletiaMath.Lerp(0, 10, 0.26f, InterpolationTypes.Linear, IntRounding.Regular));
        Assert.Equal(2, BriletiaMath.Lerp(0, 10, 0.26f, InterpolationTypes.Linear, IntRounding.Floor));
        Assert.Equal(3, BriletiaMath.Lerp(0, 10, 0.21f, InterpolationTypes.Linear, IntRounding.Ceiling));
        Assert.Equal(8, new IntRange(10, 0).Lerp(0.75f));
    }

    [Fact]
    public void RangesKeepMinAtMostMax()
    {
        var floats = new FloatRange(5, 2);
        Assert.Equal(2f, floats.Min);
        Assert.Equal(5f, floats.Max);
        // Setting Min above Max is expected to clamp it to Max (9 becomes 5), and Max below Min
        // clamps to Min (1 becomes 5); the range collapses to 5..5, so clamping -3 yields 5.
        floats.Min = 9;
        Assert.Equal(5f, floats.Min);
        floats.Max = 1;
        Assert.Equal(5f, floats.Max);
        Assert.Equal(5f, floats.Clamp(-3));
        // ThreeHundredSixty is expected to span 0..360, so its midpoint is 180.
        Assert.Equal(180f, FloatRange.ThreeHundredSixty.Lerp(0.5f));

        var ints = new IntRange(4, 6);
        // A Max of 2 below Min 4 is clamped up to 4; restoring 6 gives GetRandom an inclusive
        // 4..6, while GetRandom(false) must stay in 4..5, leaving out the maximum.
        ints.Max = 2;
        Assert.Equal(4, ints.Max);
        ints.Max = 6;
        for (int i = 0; i < 50; i++)
        {
            Assert.InRange(ints.GetRandom(), 4, 6);
            Assert.InRange(ints.GetRandom(false), 4, 5);
        }
        Assert.Equal(6, ints.Clamp(9));
    }

    #endregion

    #region Cameras

    private CameraPositioner Positioner()
    {
        var camera = new GameObject("Camera");
        camera.tag = "MainCamera";
        return camera.AddComponent<CameraPositioner>();
    }

    private static CameraSetting Setting(float x, float fieldOfView)
    {
        return new CameraSetting(new Vector3(x, 5, 0), new Vector3(30, 0, 0), fieldOfView);
    }

    [Fact]
    public void PositionerSnapsOrTransitionsOntoItsSettings()
    {
        CameraPositioner positioner = Positioner();
        Camera camera = positioner.GetComponent<Camera>();
        // AddSetting returns the index the setting is stored at; the third call repeats setting 0,
        // so it must give back 0 and log a duplicate warning instead of adding.
        Assert.Equal(0, positioner.AddSetting(Setting(1, -1)));
        Assert.Equal(1, positioner.AddSetting(Setting(2, 40)));
        Assert.Equal(0, positioner.AddSetting(Setting(1, -1)));
        Assert.Contains("Won't add position, duplicate with", Log);

        // Setting 0 has a field of view of -1 and the camera is still expected at 60, so -1 leaves
        // the field of view unchanged.
        positioner.SetSetting(0);
        Assert.Equal(new Vector3(1, 5, 0), positioner.transform.position);
        Assert.Equal(60f, camera.fieldOfView);

        int finished = 0;
        // A duration of 0 must apply setting 1 and call the callback before TransitionToSetting
        // returns, with no frame stepped.
        positioner.TransitionToSetting(1, 0, () => finished++);
        Assert.Equal(1, finished);
        Assert.Equal(40f, camera.fieldOfView);

        // Over one second, 30 frames must leave x strictly between the settings' 1 and 2, and 62
        // frames in all must finish: x back at 1, rotation (30, 0, 0), the callback count at 2 and
        // the field of view still 40, since setting 0 carries -1.
        positioner.TransitionToSetting(0, 1, () => finished++);
        Frames(30);
        Assert.InRange(positioner.transform.position.x, 1.01f, 1.99f);
        Frames(32);
        Assert.Equal(2, finished);
        Assert.Equal(1f, positioner.transform.position.x);
        Assert.True(Quaternion.Euler(30, 0, 0) == positioner.transform.rotation);
        Assert.Equal(40f, camera.fieldOfView);

        // Index 5 lies outside the two stored settings, so a warning naming the object and the
        // count is expected.
        positioner.SetSetting(5);
        Assert.Contains("Can't load setting at index '5'. 'Camera' has 2 stored settings.", Log);
    }

    [Fact]
    public void ApplierSendsItsSettingToTheMainCamerasPositionerWhenEnabled()
    {
        CameraPositioner positioner = Positioner();
        var holder = new GameObject("Applier");
        // The holder starts inactive so that setting, duration and callbacks are all in place
        // before SetActive(true) enables the applier and it applies.
        holder.SetActive(false);
        var applier = holder.AddComponent<CameraSettingApplier>();
        applier.Set(Setting(7, 50));
        // _transitionDuration is private, so GameScene.Set writes it; zero lets both callbacks
        // fire during SetActive(true).
        GameScene.Set(applier, "_transitionDuration", 0f);
        var events = new List<string>();
        applier.transitionStarted = () => events.Add("Started");
        applier.transitionFinished = () => events.Add("Finished");

        holder.SetActive(true);

        // The applier must find the positioner on the camera tagged MainCamera without being given
        // it.
        Assert.Same(positioner, applier.CameraPositioner);
        Assert.Equal(new[] { "Started", "Finished" }, events);
        Assert.Equal(7f, positioner.transform.position.x);
        Assert.Equal(50f, positioner.GetComponent<Camera>().fieldOfView);

        // With the positioner cleared, Apply is expected only to log a warning.
        applier.CameraPositioner = null;
        applier.Apply();
        Assert.Contains("Can't apply transition, no CameraPositioner assigned!", Log);
    }

    #endregion

    #region Extensions

    [Fact]
    public void ArrayInsertAndListMoveShiftAndClamp()
    {
        // Insert places the values from the given index on and shifts the rest right; an index
        // past the end, such as 99, appends.
        Assert.Equal(new[] { 1, 8, 9, 2, 3 }, new[] { 1, 2, 3 }.Insert(1, 8, 9));
        Assert.Equal(new[] { 1, 2, 3, 8 }, new[] { 1, 2, 3 }.Insert(99, 8));
        Assert.Equal("a, b, c", new[] { "a", "b", "c" }.ToConcattedString());
        Assert.Equal("", new string[0].ToConcattedString());

        var list = new List<string> { "a", "b", "c", "d", "e" };
        // Moving "b" to 4 gives a c d e b; index 0 to 99 clamps to the last place, giving c d e b
        // a; index 3 to -5 clamps to 0, bringing b to the front.
        list.Move("b", 4);
        Assert.Equal(new[] { "a", "c", "d", "e", "b" }, list);
        list.Move(0, 99);
        Assert.Equal(new[] { "c", "d", "e", "b", "a" }, list);
        list.Move(3, -5);
        Assert.Equal(new[] { "b", "c", "d", "e", "a" }, list);
        // A missing item and an index past the five elements each log and leave the list as it
        // was.
        list.Move("z", 0);
        list.Move(9, 0);
        Assert.Contains("Unable to move item, not found in the list.", Log);
        Assert.Contains("Can't move item from index 9. Array size is 5.", Log);
    }

    [Fact]
    public void RectsSplitWithSpacingBetweenSections()
    {
        var rect = new Rect(10, 20, 100, 100);

        // Width 100 less spacing 10 leaves 90, split into 45 and 45; the second column starts at
        // 10 + 45 + 10 = 65.
        Rect[] columns = rect.SplitHorizontal(10, 0.5f, 0.5f);
        Assert.Equal(new[] { 10f, 65f }, new[] { columns[0].x, columns[1].x });
        Assert.Equal(45f, columns[1].width);

        // Rows share 90 as 0.3 and 0.7, that is 27 and 63; row 1 starts at 20 + 27 + 10 = 57, and
        // the first index is the row, the second the column.
        Rect[,] grid = rect.SplitIntoGrid(10, 10, new[] { 0.5f, 0.5f }, new[] { 0.3f, 0.7f });
        Assert.Equal(new[] { 10f, 65f }, new[] { grid[0, 0].x, grid[0, 1].x });
        Assert.Equal(new[] { 20f, 57f }, new[] { grid[0, 0].y, grid[1, 1].y });
        Assert.Equal(63f, grid[1, 0].height, 3);
        Assert.Null(rect.SplitIntoGrid(new float[0], new[] { 1f }));

        // MoveRightOf places the rect after the other's right edge plus spacing: 100 + 50 + 10 =
        // 160.
        Assert.Equal(160f, rect.CopyWithWidth(30).MoveRightOf(new Rect(100, 0, 50, 5), 10).x);
        Assert.Equal(new Vector2(3, 4), rect.CopyWithSize(new Vector2(3, 4)).size);
    }

    [Fact]
    public void BoundsCornersAndColourCopies()
    {
        // Size (2, 4, 6) gives extents (1, 2, 3), so x spans 0..2 and y spans -1..3: top-left (0,
        // 3) and bottom-right (2, -1); the z extent plays no part.
        var bounds = new Bounds(new Vector3(1, 1, 1), new Vector3(2, 4, 6));
        Assert.Equal(new Vector2(0, 3), bounds.GetCorner(Corners.TopLeft));
        Assert.Equal(new Vector2(2, -1), bounds.GetCorner(Corners.BottomRight));
        Assert.Equal(Vector2.zero, bounds.GetCorner((Corners)0));

        Color red = new Color(1, 0, 0, 1);
        Assert.Equal(new Color(1, 0, 0, 0.25f), red.GetCopyWithAlpha(0.25f));
    }

    [Fact]
    public void RectTransformSettersMoveOneAxisAndTheWorldRectFollows()
    {
        var canvas = new GameObject("Canvas");
        canvas.AddComponent<RectTransform>().sizeDelta = new Vector2(200, 100);
        var child = new GameObject("Panel");
        child.transform.SetParent(canvas.transform, false);
        var rt = child.AddComponent<RectTransform>();

        rt.SetSizeDelta(Axes.X, 50);
        rt.SetSizeDelta(Axes.Y, 20);
        rt.SetAnchoredPosition(Axes.X, 10);
        rt.SetAnchoredPosition(Axes.Y, 5);
        rt.SetSizeDelta(Axes.Z, 1);
        Assert.Contains("Can't set SizeDelta for axis Z. Please use X or Y.", Log);

        // With centred anchors and pivot, the canvas rect is (-100, -50, 200, 100) and its centre
        // (0, 0) is the anchor; the pivot lands at (10, 5) and the 50 by 20 rect reaches down to
        // 10 − 25 = -15 and 5 − 10 = -5.
        Rect world = rt.ToWorldSpaceRect();
        Assert.Equal(new[] { -15f, -5f, 50f, 20f }, new[] { world.x, world.y, world.width, world.height });

        rt.SetUniformAnchors(Anchors.TopLeft);
        Assert.Equal(new Vector2(0, 1), rt.anchorMin);
        Assert.Equal(new Vector2(0, 1), rt.anchorMax);
        rt.SetPivot(Anchors.BottomRight);
        Assert.Equal(new Vector2(1, 0), rt.pivot);
        rt.SetAnchorMax(Axes.X, 1);
        Assert.Equal(new Vector2(1, 1), rt.anchorMax);
        rt.SetOffsetMin(Axes.X, 0);
        Assert.Equal(0f, rt.offsetMin.x);
    }

    [Fact]
    public void GridLayoutCountsColumnsAndRowsOfActiveChildren()
    {
        var gridObject = new GameObject("Grid");
        gridObject.AddComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
        var grid = gridObject.AddComponent<GridLayoutGroup>();
        for (int i = 0; i < 7; i++)
        {
            new GameObject("Cell").transform.SetParent(gridObject.transform);
        }
        // Six of the seven cells stay active, and only those are counted below.
        gridObject.transform.GetChild(6).gameObject.SetActive(false);

        // Four fixed columns give ceil(6 / 4) = 2 rows; four fixed rows give 2 columns the same
        // way.
        grid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
        grid.constraintCount = 4;
        Assert.Equal(4, grid.GetColumnAmount());
        Assert.Equal(2, grid.GetRowAmount());

        grid.constraint = GridLayoutGroup.Constraint.FixedRowCount;
        Assert.Equal(2, grid.GetColumnAmount());
        Assert.Equal(4, grid.GetRowAmount());

        // Flexible fits as many 30-wide cells into width 100 as spacing allows: with spacing 10,
        // three cells need 3·30 + 2·10 = 110 > 100, so 2 columns and 3 rows; with spacing 5 they
        // need exactly 100, so 3 columns and 2 rows.
        grid.constraint = GridLayoutGroup.Constraint.Flexible;
        grid.cellSize = new Vector2(30, 30);
        grid.spacing = new Vector2(10, 10);
        Assert.Equal(2, grid.GetColumnAmount());
        Assert.Equal(3, grid.GetRowAmount());
        grid.spacing = new Vector2(5, 5);
        Assert.Equal(3, grid.GetColumnAmount());
        Assert.Equal(2, grid.GetRowAmount());
        // A zero cell size is expected to report -1 columns and 6 rows, one row per active cell.
        grid.cellSize = Vector2.zero;
        Assert.Equal(-1, grid.GetColumnAmount());
        Assert.Equal(6, grid.GetRowAmount());
    }

    [Fact]
    public void TransformSettersChangeOneAxis()
    {
        var parent = new GameObject("Parent").transform;
        parent.position = new Vector3(10, 0, 0);
        var child = new GameObject("Child").transform;
        // With false the child keeps local (0, 0, 0) and so sits at the parent's (10, 0, 0).
        child.SetParent(parent, false);

        // World y 2 becomes local y 2 because the parent is only moved in x; local z 3 then shows
        // in world as 3, and turning the child about y leaves its position alone.
        child.SetPosition(Axes.Y, 2);
        child.SetLocalPosition(Axes.Z, 3);
        child.SetRotation(Axes.Y, 90);

        Assert.Equal(new Vector3(10, 2, 3), child.position);
        Assert.Equal(new Vector3(0, 2, 3), child.localPosition);
        Assert.Equal(90f, child.eulerAngles.y, 3);
        child.SetPosition(Axes.W, 1);
        Assert.Contains("Can't set Position for axis W.", Log);
    }

    [Fact]
    public void DoAfterRunsTheActionOnceTheWaitIsOver()
    {
        // CameraController serves only as a MonoBehaviour to run DoAfter on.
        var mono = Add<CameraController>("Host");
        int calls = 0;

        // The null wait has run by the first 0.25-second frame (+10) while the half-second wait
        // still pends; it adds 1 only once the second frame makes 0.5 seconds.
        mono.DoAfter(new WaitForSeconds(0.5f), () => calls++);
        mono.DoAfter(null, () => calls += 10);
        Frames(1, 0.25f);
        Assert.Equal(10, calls);
        Frames(1, 0.25f);
        Assert.Equal(11, calls);

        mono.DoAfter(new WaitForEndOfFrame(), () => calls++);
        // Deactivating the host is expected to drop the pending end-of-frame action, so calls
        // stays 11.
        mono.gameObject.SetActive(false);
        Frames(2);
        Assert.Equal(11, calls);
    }

    #endregion

    #region Helpers

    [Fact]
    public void PathHelperMakesResourcePathsAndFolders()
    {
        // The part up to a Resources folder and the extension are stripped; MyResources is a file
        // name, not a folder, so it stays, and a path with no Resources folder keeps its folders
        // with backslashes turned into slashes.
        Assert.Equal("Sprites/Hero", PathHelper.ToResourcePath("Assets/Resources/Sprites/Hero.png"));
        Assert.Equal("Sprites/MyResources", PathHelper.ToResourcePath("Assets/Resources/Sprites/MyResources.png"));
        Assert.Equal("Assets/Sprites/Hero", PathHelper.ToResourcePath(@"Assets\Sprites\Hero.png"));
        Assert.Equal("Notes", PathHelper.ToResourcePath("Resources/Notes..."));
        Assert.Null(PathHelper.ToResourcePath(null));
        Assert.Contains("Can't get Resource Path from NULL!", Log);
        Assert.Equal("a/b/c", PathHelper.ConcatPath("a", "b", "c"));

        // The empty folder name is skipped with a log, the folder is created under
        // Application.dataPath/Resources, and the test removes it again.
        Assert.Equal("UI/Icons/", PathHelper.GetResourcesFolder("UI", "", "Icons"));
        Assert.True(Directory.Exists(Path.Combine(Application.dataPath, "Resources", "UI", "Icons")));
        Assert.Contains("Skipping empty folder string", Log);
        Directory.Delete(Path.Combine(Application.dataPath, "Resources", "UI"), true);
    }

    [Fact]
    public void WorldMousePositionIsTheCameraPositionForAPerspectiveCamera()
    {
        var camera = new GameObject("Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(3, 4, -10);
        // The mouse at (100, 700) does not matter: for a perspective camera the expected world
        // position is the camera's own x and y.
        EngineHost.SetMousePosition(new Vector3(100, 700, 0));

        Assert.Equal(new Vector2(3, 4), UI_Helper.WorldMousePosition);
    }

    [Fact]
    public void SingletonScriptableObjectFindsTheLoadedInstance()
    {
        Assert.Null(SoundSettingsMapper.Instance);
        var mapper = ScriptableObject.CreateInstance<SoundSettingsMapper>();
        Assert.Same(mapper, SoundSettingsMapper.Instance);

        // After EngineHost.Reset the first instance is gone; Instance must then give the second
        // one, not a reference held from before.
        EngineHost.Reset();
        var next = ScriptableObject.CreateInstance<SoundSettingsMapper>();
        Assert.Same(next, SoundSettingsMapper.Instance);
    }

    [Fact]
    public void StringContainsIgnoresCaseAndNull()
    {
        Assert.True(StringExtensions.Contains("Gamepad_Generic", "GENERIC", StringComparison.OrdinalIgnoreCase));
        Assert.False(StringExtensions.Contains("Gamepad", "generic", StringComparison.OrdinalIgnoreCase));
        Assert.False(StringExtensions.Contains(null, "a", StringComparison.Ordinal));
    }

    #endregion

    [Fact]
    public void TheWheelSpinsWithTheArrowsAndItsMotionAmountIsClamped()
    {
        // Session(true) is expected to bring up a scene holding an ExampleWheelController, found
        // here by type.
        var session = new Session(true);
        var wheel = UnityEngine.Object.FindObjectOfType<ExampleWheelController>();
        Rigidbody body = wheel.GetComponent<Rigidbody>();
        Material material = wheel.motionVectorRenderer.material;

        // Holding UpArrow must spin the wheel with negative x angular velocity, and _MotionAmount
        // is expected as -x / 100, so an angular velocity x of -10 gives 0.1; a long hold must
        // stop at the 0.25 clamp.
        session.Execute("hold UpArrow 3");
        Assert.True(body.angularVelocity.x < 0);
        Assert.Equal(-body.angularVelocity.x / 100, material.GetFloat("_MotionAmount"), 4);
        session.Execute("hold UpArrow 60");
        Assert.Equal(0.25f, material.GetFloat("_MotionAmount"));

        // Holding DownArrow long enough must reverse the spin to the other clamp, -0.25, which the
        // show command logs.
        session.Execute("hold DownArrow 120");
        session.Execute("show");
        Assert.Contains("_MotionAmount -0.250", Log);
    }
}
