/*
 * Drives CurvedWorld_Controller through the stub engine and reads back what it sent as global
 * shader values. The helper puts a controller on a given object with both pivots on one fresh
 * transform and sends Start, after which that controller is the static current one. The tests
 * cover change tracking, the setters and their axes, Reset, DisableBend and EnableBend, and the
 * geometry of TransformPosition and TransformRotation. That geometry is checked by distances to
 * expected points, not by formulas.
 */
using UnityEngine;
using VacuumShaders.CurvedWorld;
using Xunit;

public class ControllerTests
{
    static CurvedWorld_Controller AddController(GameObject world, Vector3 pivotPosition)
    {
        GameObject pivot = new GameObject("pivot");
        pivot.transform.position = pivotPosition;
        CurvedWorld_Controller controller = world.AddComponent<CurvedWorld_Controller>();
        controller.pivotPoint = pivot.transform;
        // Both pivots share one transform, so a single move of it shifts the first and the second
        // pivot together.
        controller.pivotPoint_2 = pivot.transform;
        world.SendMessage("Start");
        return controller;
    }

    [Fact]
    public void FeedSendsChangesAndFlattensWhileDisabled()
    {
        GameObject world = new GameObject("world");
        CurvedWorld_Controller controller = AddController(world, new Vector3(1, 2, 3));
        Assert.Same(controller, CurvedWorld_Controller.current);
        controller.bendSize = new Vector3(4, 5, 6);
        controller.angle = 10;
        // ForceUpdate sends at once, without waiting for an Update, and leaves Changed true.
        controller.ForceUpdate();
        Assert.True(controller.Changed());
        Assert.Equal(new Vector4(1, 2, 3, 0), Shader.GetGlobalVector("_V_CW_PivotPoint_Position"));
        Assert.Equal(new Vector4(4, 5, 6, 0), Shader.GetGlobalVector("_V_CW_BendSize"));

        // An Update with nothing changed since the last send leaves Changed false.
        world.SendMessage("Update");
        Assert.False(controller.Changed());

        // The pivot moves only through its transform, not through a controller field. The next
        // Update still picks it up, and the shared transform carries the second pivot along.
        controller.pivotPoint.position = new Vector3(7, 8, 9);
        controller.angle_2 = 20;
        world.SendMessage("Update");
        Assert.True(controller.Changed());
        Assert.Equal(new Vector4(7, 8, 9, 0), Shader.GetGlobalVector("_V_CW_PivotPoint_Position"));
        Assert.Equal(new Vector4(7, 8, 9, 0), Shader.GetGlobalVector("_V_CW_PivotPoint_2_Position"));
        // _V_CW_Angle packs angle and angle_2 into x and y, here 10 and 20.
        Assert.Equal(new Vector4(10, 20, 0, 0), Shader.GetGlobalVector("_V_CW_Angle"));

        // DisableBend zeroes what the shaders get but keeps the fields. EnableBend, reached
        // through the static current, then sends 4, 5, 6 and 10, 20 again.
        controller.DisableBend();
        Assert.Equal(new Vector4(0, 0, 0, 0), Shader.GetGlobalVector("_V_CW_BendSize"));
        Assert.Equal(new Vector4(0, 0, 0, 0), Shader.GetGlobalVector("_V_CW_Angle"));
        CurvedWorld_Controller.current.EnableBend();
        Assert.Equal(new Vector4(4, 5, 6, 0), Shader.GetGlobalVector("_V_CW_BendSize"));
        Assert.Equal(new Vector4(10, 20, 0, 0), Shader.GetGlobalVector("_V_CW_Angle"));

        // Destroying the controller sets current back to null.
        Object.DestroyImmediate(controller);
        Assert.Null(CurvedWorld_Controller.current);
    }

    [Fact]
    public void SettersLandOnTheirAxesAndReachTheShaders()
    {
        GameObject world = new GameObject("world");
        CurvedWorld_Controller controller = AddController(world, new Vector3(0, 0, 0));
        controller.SetUpDown(1);
        controller.SetCurvature(2);
        controller.SetLeftRight(3);
        controller.SetUpDownOffset(4);
        controller.SetCurvatureOffset(5);
        controller.SetLeftRightOffset(6);
        // The six setters land on bendSize x, y and z in the order up-down, curvature, left-right,
        // and on bendOffset in the same order. The named properties read the same axes back.
        Assert.Equal(new Vector3(1, 2, 3), controller.bendSize);
        Assert.Equal(new Vector3(4, 5, 6), controller.bendOffset);
        Assert.Equal(new[] { 1f, 2f, 3f, 4f, 5f, 6f }, new[] { controller.upDownSize, controller.curvatureSize, controller.leftRightSize, controller.upDownOffset, controller.curvatureOffset, controller.leftRightOffset });

        controller.leftRightSize = 30;
        // SetBendSizeX overwrites the 1 in x with 10 while the property has put 30 in z, so one
        // Update sends (10, 2, 30).
        controller.SetBendSizeX(10);
        controller.SetBendOffsetY(50);
        controller.SetAngle(7);
        controller.SetAngle2(8);
        controller.SetMinimalRadius(9);
        controller.SetMinimalRadius2(11);
        controller.SetRolloff(12);
        world.SendMessage("Update");
        Assert.Equal(new Vector4(10, 2, 30, 0), Shader.GetGlobalVector("_V_CW_BendSize"));
        Assert.Equal(new Vector4(4, 50, 6, 0), Shader.GetGlobalVector("_V_CW_BendOffset"));
        Assert.Equal(new Vector4(7, 8, 0, 0), Shader.GetGlobalVector("_V_CW_Angle"));
        Assert.Equal(new Vector4(9, 11, 0, 0), Shader.GetGlobalVector("_V_CW_MinimalRadius"));
        Assert.Equal(12, Shader.GetGlobalFloat("_V_CW_Rolloff"));
    }

    [Fact]
    public void ResetZeroesTheBendAndSendsIt()
    {
        GameObject world = new GameObject("world");
        CurvedWorld_Controller controller = AddController(world, new Vector3(0, 0, 0));
        controller.bendOffset = new Vector3(1, 2, 3);
        controller.minimalRadius_2 = 4;
        controller.rolloff = 5;
        world.SendMessage("Update");

        // Reset sends at once, with no Update after it, so the zeros read back come from Reset
        // itself.
        controller.Reset();
        Assert.Equal(new Vector3(0, 0, 0), controller.bendOffset);
        Assert.Equal(0, controller.minimalRadius_2);
        Assert.Equal(new Vector4(0, 0, 0, 0), Shader.GetGlobalVector("_V_CW_BendOffset"));
        Assert.Equal(new Vector4(0, 0, 0, 0), Shader.GetGlobalVector("_V_CW_MinimalRadius"));
        Assert.Equal(0, Shader.GetGlobalFloat("_V_CW_Rolloff"));
    }

    static void AssertNear(Vector3 expected, Vector3 actual, float tolerance)
    {
        Assert.True(Vector3.Distance(expected, actual) < tolerance, $"expected {expected}, got {actual}");
    }

    [Fact]
    public void SizeOffsetStyleFollowsTheSine()
    {
        CurvedWorld_Controller controller = AddController(new GameObject("world"), new Vector3(0, 0, 0));
        controller.bendSize = new Vector3(10, 0, 0);
        // With a bend size of 10 in x only, a point 15.7 ahead along z comes back 10 to the side
        // in x with its z kept, within a thousandth.
        AssertNear(new Vector3(10, 0, 15.7f), controller.TransformPosition(new Vector3(0, 0, 15.7f), BEND_TYPE.upDown), 0.001f);
    }

    [Fact]
    public void TwoPivotStyleWithSmallAnglesLeavesAPointAheadNearItself()
    {
        CurvedWorld_Controller controller = AddController(new GameObject("world"), new Vector3(0, 0, 0));
        controller.angle = controller.angle_2 = 0.01f;
        controller.minimalRadius = controller.minimalRadius_2 = 50;
        // Angles of 0.01 with radius 50 barely bend: each of the four types leaves a point 10
        // ahead within 0.1 of itself.
        foreach (BEND_TYPE type in new[] { BEND_TYPE.upDownLeftRight, BEND_TYPE.leftRight, BEND_TYPE.upDownCurvature, BEND_TYPE.leftRightCurvature })
            AssertNear(new Vector3(0, 0, 10), controller.TransformPosition(new Vector3(0, 0, 10), type), 0.1f);

        // The second stage measures its own distance to the second pivot, so with a tiny first angle the first radius barely matters.
        controller.angle = 0.0001f;
        controller.angle_2 = 10;
        Vector3 bent = controller.TransformPosition(new Vector3(0, 0, 10), BEND_TYPE.upDownLeftRight);
        Assert.True(Vector3.Distance(new Vector3(0, 0, 10), bent) > 1);
        controller.minimalRadius = 1;
        AssertNear(bent, controller.TransformPosition(new Vector3(0, 0, 10), BEND_TYPE.upDownLeftRight), 0.01f);
    }

    [Fact]
    public void RolloffStyleKeepsTheAxesAndCapsTheTurn()
    {
        Vector3 origin = new Vector3(0, 0, 0);
        // The static overload, given zero vectors and zero for its last three numbers, returns the
        // point exactly as it came in.
        Assert.Equal(new Vector3(1, 2, 3), CurvedWorld_Controller.TransformPosition(new Vector3(1, 2, 3), BEND_TYPE.upDownLeftRight, origin, origin, origin, 10, 5, origin, 0, 0, 0));

        CurvedWorld_Controller controller = AddController(new GameObject("world"), origin);
        controller.angle = 0.01f;
        controller.minimalRadius = 50;
        // This rolloff of 90 stays set from here on, so largeTurn below is measured with it.
        controller.rolloff = 90;
        foreach (BEND_TYPE type in new[] { BEND_TYPE.upDownLeftRight, BEND_TYPE.upDownLeft, BEND_TYPE.upDownRight, BEND_TYPE.upDown, BEND_TYPE.leftRight, BEND_TYPE.upDownCurvature, BEND_TYPE.leftRightCurvature })
            AssertNear(new Vector3(0, 0, 10), controller.TransformPosition(new Vector3(0, 0, 10), type), 0.01f);

        controller.angle = 30;
        controller.minimalRadius = 5;
        Vector3 ahead = new Vector3(0, 0, 10);
        float largeTurn = Vector3.Distance(ahead, controller.TransformPosition(ahead, BEND_TYPE.upDownLeftRight));
        // Dropping the rolloff from 90 to 5 must at least halve how far the point 10 ahead moves,
        // yet still move it by a hundredth or more.
        controller.SetRolloff(5);
        float smallTurn = Vector3.Distance(ahead, controller.TransformPosition(ahead, BEND_TYPE.upDownLeftRight));
        Assert.InRange(smallTurn, 0.01f, largeTurn / 2);
    }

    [Fact]
    public void RotationTurnsForwardOntoTheBentForward()
    {
        CurvedWorld_Controller controller = AddController(new GameObject("world"), new Vector3(0, 0, 0));
        controller.angle = 20;
        controller.minimalRadius = 30;
        controller.rolloff = 45;
        Vector3 point = new Vector3(3, 1, 25);
        Vector3 forward = new Vector3(0, 0, 1);
        // The bent forward is the direction from the bent point to the bent point one unit further
        // along +Z.
        Vector3 bentForward = (controller.TransformPosition(point + forward, BEND_TYPE.upDownLeftRight) - controller.TransformPosition(point, BEND_TYPE.upDownLeftRight)).normalized;

        Quaternion rotation = controller.TransformRotation(point, forward, new Vector3(1, 0, 0), BEND_TYPE.upDownLeftRight);
        // Turning +Z with the rotation must land within a thousandth of that direction.
        AssertNear(bentForward, rotation * forward, 0.001f);
    }
}
