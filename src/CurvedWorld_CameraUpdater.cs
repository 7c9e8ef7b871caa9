/*
 * Each frame, when this object's Camera clears to a solid color and the global controller has fog
 * enabled, the camera background takes the controller's fog color.
 */
using UnityEngine;

namespace VacuumShaders.CurvedWorld
{
    [ExecuteInEditMode]
    [AddComponentMenu("VacuumShaders/Curved World/Camera Updater")]
    public class CurvedWorld_CameraUpdater : MonoBehaviour
    {
        Camera cam;
        void Start()
        {
            cam = GetComponent<Camera>();
        }

        void Update()
        {
            // Does nothing if there is no Camera on this object, no controller, or another clear
            // mode.
            if (cam != null && cam.clearFlags == CameraClearFlags.SolidColor 
                && CurvedWorld_GlobalController.get != null && CurvedWorld_GlobalController.get.enableFog)
            {
                cam.backgroundColor = CurvedWorld_GlobalController.get._V_CW_Fog_Color_GLOBAL;
            }
        }
    }
}
