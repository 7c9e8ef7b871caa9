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
        controller.ForceUpdate();
        Assert.True(controller.Changed());
        Assert.Equal(new Vector4(1, 2, 3, 0), Shader.GetGlobalVector("_V_CW_PivotPoint_Position"));
        Assert.Equal(new Vector4(4, 5, 6, 0), Shader.GetGlobalVector("_V_CW_BendSize"));

        world.SendMessage("Update");
        Assert.False(controller.Changed());

        controller.pivotPoint.position = new Vector3(7, 8, 9);
        controller.angle_2 = 20;
        world.SendMessage("Update");
        Assert.True(controller.Changed());
        Assert.Equal(new Vector4(7, 8, 9, 0), Shader.GetGlobalVector("_V_CW_PivotPoint_Position"));
        Assert.Equal(new Vector4(7, 8, 9, 0), Shader.GetGlobalVector("_V_CW_PivotPoint_2_Position"));
        Assert.Equal(new Vector4(10, 20, 0, 0), Shader.GetGlobalVector("_V_CW_Angle"));

        controller.DisableBend();
        Assert.Equal(new Vector4(0, 0, 0, 0), Shader.GetGlobalVector("_V_CW_BendSize"));
        Assert.Equal(new Vector4(0, 0, 0, 0), Shader.GetGlobalVector("_V_CW_Angle"));
        CurvedWorld_Controller.current.EnableBend();
        Assert.Equal(new Vector4(4, 5, 6, 0), Shader.GetGlobalVector("_V_CW_BendSize"));
        Assert.Equal(new Vector4(10, 20, 0, 0), Shader.GetGlobalVector("_V_CW_Angle"));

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
        Assert.Equal(new Vector3(1, 2, 3), controller.bendSize);
        Assert.Equal(new Vector3(4, 5, 6), controller.bendOffset);
        Assert.Equal(new[] { 1f, 2f, 3f, 4f, 5f, 6f }, new[] { controller.upDownSize, controller.curvatureSize, controller.leftRightSize, controller.upDownOffset, controller.curvatureOffset, controller.leftRightOffset });

        controller.leftRightSize = 30;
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

        controller.Reset();
        Assert.Equal(new Vector3(0, 0, 0), controller.bendOffset);
        Assert.Equal(0, controller.minimalRadius_2);
        Assert.Equal(new Vector4(0, 0, 0, 0), Shader.GetGlobalVector("_V_CW_BendOffset"));
        Assert.Equal(new Vector4(0, 0, 0, 0), Shader.GetGlobalVector("_V_CW_MinimalRadius"));
        Assert.Equal(0, Shader.GetGlobalFloat("_V_CW_Rolloff"));
    }
}
