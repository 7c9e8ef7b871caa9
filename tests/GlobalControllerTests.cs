/*
 * Checks what CurvedWorld_GlobalController sends to the global shader state of the stub engine.
 * The helper adds the controller and sends Start. Each test then changes fields, sends Update and
 * reads the globals and keywords back. The tests cover the five bend values, the disabled switch
 * that sends zeros, the IBL and fog switches with their keywords, Reset, the error logged when a
 * second controller starts, and the keyword list.
 */
using System;
using System.IO;
using UnityEngine;
using VacuumShaders.CurvedWorld;
using Xunit;

// The engine stand-in keeps shader state in statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GlobalControllerTests
{
    static CurvedWorld_GlobalController AddGlobal(GameObject gameObject)
    {
        CurvedWorld_GlobalController global = gameObject.AddComponent<CurvedWorld_GlobalController>();
        gameObject.SendMessage("Start");
        return global;
    }

    [Fact]
    public void BendValuesAreSentOnEnableAndWhenChanged()
    {
        GameObject world = new GameObject("world");
        CurvedWorld_GlobalController global = AddGlobal(world);
        // The static get points at the controller just added.
        Assert.Same(global, CurvedWorld_GlobalController.get);
        Assert.Equal(0, Shader.GetGlobalFloat("_V_CW_X_Bend_Size_GLOBAL"));

        global._V_CW_X_Bend_Size_GLOBAL = 1;
        global._V_CW_Y_Bend_Size_GLOBAL = 2;
        global._V_CW_Z_Bend_Size_GLOBAL = 3;
        global._V_CW_Z_Bend_Bias_GLOBAL = 4;
        global._V_CW_Camera_Bend_Offset_GLOBAL = 5;
        // One Update sends all five bend values together.
        world.SendMessage("Update");

        Assert.Equal(1, Shader.GetGlobalFloat("_V_CW_X_Bend_Size_GLOBAL"));
        Assert.Equal(2, Shader.GetGlobalFloat("_V_CW_Y_Bend_Size_GLOBAL"));
        Assert.Equal(3, Shader.GetGlobalFloat("_V_CW_Z_Bend_Size_GLOBAL"));
        Assert.Equal(4, Shader.GetGlobalFloat("_V_CW_Z_Bend_Bias_GLOBAL"));
        Assert.Equal(5, Shader.GetGlobalFloat("_V_CW_Camera_Bend_Offset_GLOBAL"));
    }

    [Fact]
    public void SecondControllerLogsAnErrorAndTakesOver()
    {
        AddGlobal(new GameObject("first"));
        StringWriter errors = new StringWriter();
        TextWriter standardError = Console.Error;
        // The stub's Debug.LogError writes to Console.Error, so the error is caught in a
        // StringWriter. The finally puts the old writer back even when adding fails.
        Console.SetError(errors);
        CurvedWorld_GlobalController second;
        try
        {
            second = AddGlobal(new GameObject("second"));
        }
        finally
        {
            Console.SetError(standardError);
        }
        Assert.Contains("CurvedWorld Global Controller", errors.ToString());
        // After the error, get points at the second controller.
        Assert.Same(second, CurvedWorld_GlobalController.get);
    }

    [Fact]
    public void DisabledBendSendsZerosThenTheValuesAgain()
    {
        GameObject world = new GameObject("world");
        CurvedWorld_GlobalController global = AddGlobal(world);
        global._V_CW_Y_Bend_Size_GLOBAL = 7;
        global._V_CW_Camera_Bend_Offset_GLOBAL = 3;
        world.SendMessage("Update");

        // bIsDisabled sends zeros for the bend values but keeps the fields, so clearing it and
        // sending one Update sends 7 and 3 again.
        global.bIsDisabled = true;
        world.SendMessage("Update");
        Assert.Equal(0, Shader.GetGlobalFloat("_V_CW_Y_Bend_Size_GLOBAL"));
        Assert.Equal(0, Shader.GetGlobalFloat("_V_CW_Camera_Bend_Offset_GLOBAL"));
        Assert.Equal(7, global._V_CW_Y_Bend_Size_GLOBAL);

        global.bIsDisabled = false;
        world.SendMessage("Update");
        Assert.Equal(7, Shader.GetGlobalFloat("_V_CW_Y_Bend_Size_GLOBAL"));
        Assert.Equal(3, Shader.GetGlobalFloat("_V_CW_Camera_Bend_Offset_GLOBAL"));
    }

    [Fact]
    public void IblKeywordFollowsTheFlagAndValuesAreSentOnlyWhileOn()
    {
        GameObject world = new GameObject("world");
        CurvedWorld_GlobalController global = AddGlobal(world);
        Cubemap cube = new Cubemap();
        global._V_CW_IBL_Intensity_GLOBAL = 2;
        global._V_CW_IBL_Contrast_GLOBAL = 3;
        global._V_CW_IBL_Cube_GLOBAL = cube;
        world.SendMessage("Update");
        // With enableIBL still at its default of true, the ON keyword is set and the OFF one
        // cleared. The cubemap is sent as the same object.
        Assert.True(Shader.IsKeywordEnabled("V_CW_GLOBAL_IBL_ON"));
        Assert.False(Shader.IsKeywordEnabled("V_CW_GLOBAL_IBL_OFF"));
        Assert.Equal(2, Shader.GetGlobalFloat("_V_CW_IBL_Intensity_GLOBAL"));
        Assert.Equal(3, Shader.GetGlobalFloat("_V_CW_IBL_Contrast_GLOBAL"));
        Assert.Same(cube, Shader.GetGlobalTexture("_V_CW_IBL_Cube_GLOBAL"));

        // Once IBL is off, the OFF keyword replaces ON and changed values are no longer sent: the
        // intensity stays at the 2 sent before, not 5.
        global.enableIBL = false;
        global._V_CW_IBL_Intensity_GLOBAL = 5;
        world.SendMessage("Update");
        Assert.True(Shader.IsKeywordEnabled("V_CW_GLOBAL_IBL_OFF"));
        Assert.False(Shader.IsKeywordEnabled("V_CW_GLOBAL_IBL_ON"));
        Assert.Equal(2, Shader.GetGlobalFloat("_V_CW_IBL_Intensity_GLOBAL"));
    }

    [Fact]
    public void FogKeywordFollowsTheFlagAndValuesAreSentOnlyWhileOn()
    {
        GameObject world = new GameObject("world");
        CurvedWorld_GlobalController global = AddGlobal(world);
        global._V_CW_Fog_Color_GLOBAL = new Color(0.1f, 0.2f, 0.3f);
        global._V_CW_Fog_Density_GLOBAL = 1.5f;
        global._V_CW_Fog_Start_GLOBAL = 10;
        global._V_CW_Fog_End_GLOBAL = 50;
        world.SendMessage("Update");
        Assert.True(Shader.IsKeywordEnabled("V_CW_GLOBAL_FOG_ON"));
        Assert.False(Shader.IsKeywordEnabled("V_CW_GLOBAL_FOG_OFF"));
        Assert.Equal(new Color(0.1f, 0.2f, 0.3f), Shader.GetGlobalColor("_V_CW_Fog_Color_GLOBAL"));
        // The density is sent kept within 0 to 1: 1.5 arrives as 1 here, and -2 arrives as 0
        // below.
        Assert.Equal(1, Shader.GetGlobalFloat("_V_CW_Fog_Density_GLOBAL"));
        Assert.Equal(10, Shader.GetGlobalFloat("_V_CW_Fog_Start_GLOBAL"));
        Assert.Equal(50, Shader.GetGlobalFloat("_V_CW_Fog_End_GLOBAL"));

        global._V_CW_Fog_Density_GLOBAL = -2;
        world.SendMessage("Update");
        Assert.Equal(0, Shader.GetGlobalFloat("_V_CW_Fog_Density_GLOBAL"));

        // With fog off, the OFF keyword replaces ON and the new end of 80 is not sent, so 50
        // stays.
        global.enableFog = false;
        global._V_CW_Fog_End_GLOBAL = 80;
        world.SendMessage("Update");
        Assert.True(Shader.IsKeywordEnabled("V_CW_GLOBAL_FOG_OFF"));
        Assert.False(Shader.IsKeywordEnabled("V_CW_GLOBAL_FOG_ON"));
        Assert.Equal(50, Shader.GetGlobalFloat("_V_CW_Fog_End_GLOBAL"));
    }

    [Fact]
    public void ResetSendsTheDefaults()
    {
        GameObject world = new GameObject("world");
        CurvedWorld_GlobalController global = AddGlobal(world);
        global._V_CW_Z_Bend_Size_GLOBAL = 4;
        global._V_CW_IBL_Contrast_GLOBAL = 3;
        global._V_CW_IBL_Cube_GLOBAL = new Cubemap();
        global._V_CW_Fog_Color_GLOBAL = new Color(0.1f, 0.2f, 0.3f);
        global._V_CW_Fog_End_GLOBAL = 50;
        world.SendMessage("Update");

        // Reset sends right away, with no Update after it. The asserts below read zero bends, IBL
        // and fog off with their OFF keywords, contrast 1, no cubemap, a white fog colour and a
        // fog end of 100.
        global.Reset();

        Assert.Equal(0, global._V_CW_Z_Bend_Size_GLOBAL);
        Assert.Equal(0, Shader.GetGlobalFloat("_V_CW_Z_Bend_Size_GLOBAL"));
        Assert.False(global.enableIBL);
        Assert.True(Shader.IsKeywordEnabled("V_CW_GLOBAL_IBL_OFF"));
        Assert.Equal(1, Shader.GetGlobalFloat("_V_CW_IBL_Contrast_GLOBAL"));
        Assert.Null(Shader.GetGlobalTexture("_V_CW_IBL_Cube_GLOBAL"));
        Assert.False(global.enableFog);
        Assert.True(Shader.IsKeywordEnabled("V_CW_GLOBAL_FOG_OFF"));
        Assert.Equal(Color.white, Shader.GetGlobalColor("_V_CW_Fog_Color_GLOBAL"));
        Assert.Equal(100, Shader.GetGlobalFloat("_V_CW_Fog_End_GLOBAL"));
    }

    [Fact]
    public void KeywordsListFogThenIblAsTheFlagsAreNow()
    {
        CurvedWorld_GlobalController global = AddGlobal(new GameObject("world"));
        // A new controller starts with fog and IBL on.
        Assert.Equal(new[] { "V_CW_GLOBAL_FOG_ON", "V_CW_GLOBAL_IBL_ON" }, global.GetGlobalKeyWords());
        // The list is built from the flags at the time of the call, fog first, with no Update
        // needed in between.
        global.enableFog = false;
        Assert.Equal(new[] { "V_CW_GLOBAL_FOG_OFF", "V_CW_GLOBAL_IBL_ON" }, global.GetGlobalKeyWords());
        global.enableIBL = false;
        Assert.Equal(new[] { "V_CW_GLOBAL_FOG_OFF", "V_CW_GLOBAL_IBL_OFF" }, global.GetGlobalKeyWords());
    }
}
