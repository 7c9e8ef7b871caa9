// Plays the engine's part: builds a small scene in code, then calls Start and three frames of Update,
// OnPreCull and OnPreRender on it, and prints what the Curved World scripts sent.
using System;
using UnityEngine;
using VacuumShaders.CurvedWorld;

GameObject world = new GameObject("Curved World");
CurvedWorld_GlobalController global = world.AddComponent<CurvedWorld_GlobalController>();
global.enableFog = true;
global._V_CW_Fog_Color_GLOBAL = new Color(0.5f, 0.6f, 0.7f);
global._V_CW_X_Bend_Size_GLOBAL = 2;

GameObject pivot = new GameObject("Pivot");
pivot.transform.position = new Vector3(0, 0, 0);
// The controller goes on the same object as the global controller, and both of its pivots are the
// one Pivot transform, so moving that transform moves both.
CurvedWorld_Controller controller = world.AddComponent<CurvedWorld_Controller>();
controller.pivotPoint = pivot.transform;
controller.pivotPoint_2 = pivot.transform;
controller.angle = 20;
controller.minimalRadius = 30;
controller.rolloff = 45;
controller.bendSize = new Vector3(10, 10, 10);

GameObject cameraObject = new GameObject("Camera");
Camera camera = cameraObject.AddComponent<Camera>();
camera.clearFlags = CameraClearFlags.SolidColor;
cameraObject.AddComponent<CurvedWorld_Camera>();
cameraObject.AddComponent<CurvedWorld_CameraUpdater>();

GameObject[] scene = { world, pivot, cameraObject };
// Start goes to every object once before any frame. The Pivot object holds only its Transform,
// which is no behaviour, so messages sent to it reach nothing.
foreach (GameObject gameObject in scene) gameObject.SendMessage("Start");

for (int frame = 1; frame <= 3; frame++)
{
    foreach (GameObject gameObject in scene) gameObject.SendMessage("Update");
    // Only the camera object gets the render hooks, each frame after every object's Update, with
    // OnPreCull before OnPreRender.
    cameraObject.SendMessage("OnPreCull");
    cameraObject.SendMessage("OnPreRender");

    Console.WriteLine($"Frame {frame}");
    // Through the stub's getters, a name that nothing has set reads back as zero.
    foreach (string name in new[] { "_V_CW_X_Bend_Size_GLOBAL", "_V_CW_Fog_Density_GLOBAL", "_V_CW_Fog_End_GLOBAL", "_V_CW_Rolloff" })
        Console.WriteLine($"  {name} = {Shader.GetGlobalFloat(name)}");
    foreach (string name in new[] { "_V_CW_PivotPoint_Position", "_V_CW_BendSize", "_V_CW_Angle", "_V_CW_MinimalRadius" })
        Console.WriteLine($"  {name} = {Shader.GetGlobalVector(name)}");
    Console.WriteLine($"  _V_CW_Fog_Color_GLOBAL = {Shader.GetGlobalColor("_V_CW_Fog_Color_GLOBAL")}");
    Console.WriteLine($"  keywords: {string.Join(", ", global.GetGlobalKeyWords())}; controller changed: {controller.Changed()}");
    Console.WriteLine($"  camera background = {camera.backgroundColor}");

    // Between frames: a new fog colour, a larger bend and a moved pivot.
    global._V_CW_Fog_Color_GLOBAL = new Color(0.2f * frame, 0.3f, 0.4f);
    // These changes appear in the next frame's printout. The round made after frame 3 is never
    // printed by the loop, so the angle ends at 20 + 10 * 3 = 50 and the pivot at z 3 for the
    // calls below.
    controller.SetAngle(20 + 10 * frame);
    pivot.transform.position = new Vector3(0, 0, frame);
}

Console.WriteLine("Camera projection matrix:");
Console.Write(camera.projectionMatrix);

foreach (Vector3 point in new[] { new Vector3(0, 0, 10), new Vector3(3, 1, 25) })
{
    Console.WriteLine($"Point {point}");
    foreach (BEND_TYPE type in new[] { BEND_TYPE.upDownLeftRight, BEND_TYPE.leftRight })
    {
        Vector3 bent = controller.TransformPosition(point, type);
        // The rotation is asked with +Z as the forward direction and +X as the second direction,
        // at the same point that TransformPosition bends.
        Quaternion rotation = controller.TransformRotation(point, new Vector3(0, 0, 1), new Vector3(1, 0, 0), type);
        Console.WriteLine($"  {type}: TransformPosition = {bent}, TransformRotation = {rotation}");
    }
}
