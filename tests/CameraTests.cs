/*
 * Checks the two camera scripts on cameras built with the stub engine. The updater copies the
 * global fog colour into the background only for a SolidColor camera, while fog is on and the
 * global controller still exists. The other script must leave the projection flipped in z exactly
 * once, however many times its hooks run.
 */
using UnityEngine;
using VacuumShaders.CurvedWorld;
using Xunit;

public class CameraTests
{
    static Camera AddCamera<T>(CameraClearFlags clearFlags) where T : MonoBehaviour, new()
    {
        GameObject cameraObject = new GameObject("camera");
        Camera camera = cameraObject.AddComponent<Camera>();
        // Clear flags are set before the script is added and started, so the script sees them from
        // its first call.
        camera.clearFlags = clearFlags;
        cameraObject.AddComponent<T>();
        cameraObject.SendMessage("Start");
        return camera;
    }

    [Fact]
    public void UpdaterFollowsFogColourOnlyForSolidColourWithFogOn()
    {
        GameObject world = new GameObject("world");
        CurvedWorld_GlobalController global = world.AddComponent<CurvedWorld_GlobalController>();
        global._V_CW_Fog_Color_GLOBAL = new Color(0.1f, 0.2f, 0.3f);
        Camera solid = AddCamera<CurvedWorld_CameraUpdater>(CameraClearFlags.SolidColor);
        Camera skybox = AddCamera<CurvedWorld_CameraUpdater>(CameraClearFlags.Skybox);
        Color skyboxBackground = skybox.backgroundColor;

        solid.gameObject.SendMessage("Update");
        skybox.gameObject.SendMessage("Update");
        Assert.Equal(new Color(0.1f, 0.2f, 0.3f), solid.backgroundColor);
        Assert.Equal(skyboxBackground, skybox.backgroundColor);

        global.enableFog = false;
        global._V_CW_Fog_Color_GLOBAL = new Color(0.9f, 0.9f, 0.9f);
        solid.gameObject.SendMessage("Update");
        Assert.Equal(new Color(0.1f, 0.2f, 0.3f), solid.backgroundColor);

        global.enableFog = true;
        // Fog is switched back on first, so the unchanged colour can only come from the destroyed
        // controller. The last copied colour stays.
        Object.DestroyImmediate(global);
        solid.gameObject.SendMessage("Update");
        Assert.Equal(new Color(0.1f, 0.2f, 0.3f), solid.backgroundColor);
    }

    [Fact]
    public void CurvedWorldCameraFlipsZOnceOnEveryCall()
    {
        Camera camera = AddCamera<CurvedWorld_Camera>(CameraClearFlags.Skybox);
        camera.ResetProjectionMatrix();
        // The expected matrix is a fresh perspective matrix times a z scale of -1. A second flip
        // would cancel the first, and the repeated calls below would catch that.
        Matrix4x4 expected = camera.projectionMatrix * Matrix4x4.Scale(new Vector3(1, 1, -1));

        for (int call = 0; call < 3; call++)
        {
            camera.gameObject.SendMessage("OnPreCull");
            Assert.Equal(expected, camera.projectionMatrix);
            camera.gameObject.SendMessage("OnPreRender");
            Assert.Equal(expected, camera.projectionMatrix);
        }
        // A fresh perspective projection puts -z in w; flipped once, it puts +z there.
        Assert.Equal(1, camera.projectionMatrix[3, 2]);
    }
}
