/*
 * Keeps Unity's global shader state in step with one scene-wide set of bend, IBL and fog settings,
 * in edit mode as well as play mode. OnEnable registers the static instance, looks up the property
 * IDs and pushes every value at once. After that, Update compares each public setting with a
 * private copy of what was last sent and sends only the ones that changed. The IBL and fog
 * switches toggle global shader keywords in on/off pairs. Other scripts, such as the camera
 * updater, read the settings through the static reference.
 */
using UnityEngine;


namespace VacuumShaders.CurvedWorld
{
    [ExecuteInEditMode]
    [AddComponentMenu("VacuumShaders/Curved World/Global Controller")]
	public class CurvedWorld_GlobalController : MonoBehaviour 
	{
        /// <summary>
        /// When true, all five bend properties are sent as zero while the stored bend values are
        /// kept, so clearing the flag restores them.
        /// </summary>
        [HideInInspector]
        public bool bIsDisabled = false;
        /// <summary>
        /// Last applied state of bIsDisabled; Update acts only when the two differ.
        /// </summary>
        bool bIsDisabledCurrent = false;

        //-----------------
        //BEND

        //X
        float _V_CW_X_Bend_Size_GLOBAL_current = -1; [HideInInspector]
        public float _V_CW_X_Bend_Size_GLOBAL;
        /// <summary>
        /// Each setting has a public value, a private _current copy of what was last sent, and an
        /// ID from Shader.PropertyToID that is 0 until LoadIDs runs. Float copies start at -1, so
        /// the first Update sends any value other than -1.
        /// </summary>
        int _V_CW_X_Bend_Size_GLOBAL_ID = 0;


        //Y
        float _V_CW_Y_Bend_Size_GLOBAL_current = -1; [HideInInspector]
        public float _V_CW_Y_Bend_Size_GLOBAL;
        int _V_CW_Y_Bend_Size_GLOBAL_ID = 0;


        //Z
        float _V_CW_Z_Bend_Size_GLOBAL_current = -1; [HideInInspector]
        public float _V_CW_Z_Bend_Size_GLOBAL;
        int _V_CW_Z_Bend_Size_GLOBAL_ID = 0;

        float _V_CW_Z_Bend_Bias_GLOBAL_current = -1; [HideInInspector]
        public float _V_CW_Z_Bend_Bias_GLOBAL;
        int _V_CW_Z_Bend_Bias_GLOBAL_ID = 0;

        float _V_CW_Camera_Bend_Offset_GLOBAL_current = -1; [HideInInspector]
        public float _V_CW_Camera_Bend_Offset_GLOBAL;
        int _V_CW_Camera_Bend_Offset_GLOBAL_ID = 0;



        //-----------------
        //IBL

        bool enableIBL_current = true; [HideInInspector]
        public bool enableIBL = true;

        [HideInInspector]
        public float _V_CW_IBL_Intensity_GLOBAL = 1; float _V_CW_IBL_Intensity_GLOBAL_current = -1;
        int _V_CW_IBL_Intensity_GLOBAL_ID = 0;

        [HideInInspector]
        public float _V_CW_IBL_Contrast_GLOBAL = 1; float _V_CW_IBL_Contrast_GLOBAL_current = -1;
        int _V_CW_IBL_Contrast_GLOBAL_ID = 0;

        /// <summary>
        /// With both the cubemap and its copy null, the first Update sends nothing;
        /// ForceShaderUpdate sends the cubemap regardless.
        /// </summary>
        [HideInInspector]
        public Cubemap _V_CW_IBL_Cube_GLOBAL; Cubemap _V_CW_IBL_Cube_GLOBAL_current = null;
        int _V_CW_IBL_Cube_GLOBAL_ID = 0;

        //-----------------
        //FOG

        bool enableFog_current = true; [HideInInspector]
        public bool enableFog = true;

        /// <summary>
        /// The copy starts black while the default is white, so the default color counts as a
        /// change on the first Update.
        /// </summary>
        [HideInInspector]
        public Color _V_CW_Fog_Color_GLOBAL = Color.white; Color _V_CW_Fog_Color_GLOBAL_current = Color.black;
        int _V_CW_Fog_Color_GLOBAL_ID = 0;

        [HideInInspector]
        public float _V_CW_Fog_Density_GLOBAL = 1; float _V_CW_Fog_Density_GLOBAL_current = -1;
        int _V_CW_Fog_Density_GLOBAL_ID = 0;

        [HideInInspector]
        public float _V_CW_Fog_Start_GLOBAL = 0; float _V_CW_Fog_Start_GLOBAL_current = -1;
        int _V_CW_Fog_Start_GLOBAL_ID = 0;

        [HideInInspector]
        public float _V_CW_Fog_End_GLOBAL = 100; float _V_CW_Fog_End_GLOBAL_current = -1;
        int _V_CW_Fog_End_GLOBAL_ID = 0;



        /// <summary>
        /// The single active controller. The most recently enabled instance replaces it, and an
        /// error is logged if a different instance was already set.
        /// </summary>
        public static CurvedWorld_GlobalController get;
        void OnEnable()
        {
            if (get != null && get != this) Debug.LogError("Scene contains moe then one - CurvedWorld Global Controller");
            get = this;

            // IDs must be loaded first, because every push in ForceShaderUpdate uses them.
            LoadIDs();
            ForceShaderUpdate();
        }


        /// <summary>
        /// PropertyToID returns the same ID for the same name, so repeating the lookup here changes
        /// nothing.
        /// </summary>
        void Start()
        {
            LoadIDs();
        }

        /// <summary>
        /// Runs every frame, and on scene changes in edit mode. Bend, IBL and fog are handled in
        /// turn, each as a switch followed by per-value change checks.
        /// </summary>
        void Update()
        {

            // Switching in either direction resends all five bend properties at once: zeros, or
            // the stored values.
            if(bIsDisabledCurrent != bIsDisabled)
            {
                bIsDisabledCurrent = bIsDisabled;

                if (bIsDisabled)
                    DisableBend();
                else
                    EnableBend();
            }

                //BEND
                if(!bIsDisabled)
                {
                    // Only this branch updates the copy. While bending is disabled, changes are
                    // not tracked here and return through EnableBend when it is re-enabled.
                    if (_V_CW_X_Bend_Size_GLOBAL_current != _V_CW_X_Bend_Size_GLOBAL)
                    {
                        _V_CW_X_Bend_Size_GLOBAL_current = _V_CW_X_Bend_Size_GLOBAL;
                        Shader.SetGlobalFloat(_V_CW_X_Bend_Size_GLOBAL_ID, _V_CW_X_Bend_Size_GLOBAL);
                    }

                    if (_V_CW_Y_Bend_Size_GLOBAL_current != _V_CW_Y_Bend_Size_GLOBAL)
                    {
                        _V_CW_Y_Bend_Size_GLOBAL_current = _V_CW_Y_Bend_Size_GLOBAL;
                        Shader.SetGlobalFloat(_V_CW_Y_Bend_Size_GLOBAL_ID, _V_CW_Y_Bend_Size_GLOBAL);
                    }

                    if (_V_CW_Z_Bend_Size_GLOBAL_current != _V_CW_Z_Bend_Size_GLOBAL)
                    {
                        _V_CW_Z_Bend_Size_GLOBAL_current = _V_CW_Z_Bend_Size_GLOBAL;
                        Shader.SetGlobalFloat(_V_CW_Z_Bend_Size_GLOBAL_ID, _V_CW_Z_Bend_Size_GLOBAL);
                    }

                    if (_V_CW_Z_Bend_Bias_GLOBAL_current != _V_CW_Z_Bend_Bias_GLOBAL)
                    {
                        _V_CW_Z_Bend_Bias_GLOBAL_current = _V_CW_Z_Bend_Bias_GLOBAL;
                        Shader.SetGlobalFloat(_V_CW_Z_Bend_Bias_GLOBAL_ID, _V_CW_Z_Bend_Bias_GLOBAL);
                    }

                    if (_V_CW_Camera_Bend_Offset_GLOBAL_current != _V_CW_Camera_Bend_Offset_GLOBAL)
                    {
                        _V_CW_Camera_Bend_Offset_GLOBAL_current = _V_CW_Camera_Bend_Offset_GLOBAL;
                        Shader.SetGlobalFloat(_V_CW_Camera_Bend_Offset_GLOBAL_ID, _V_CW_Camera_Bend_Offset_GLOBAL);
                    }
                }


                //IBL
                if (enableIBL_current != enableIBL)
                {
                    // EnableIBL and DisableIBL also bring the copy in line, so this branch runs
                    // once per switch.
                    if (enableIBL) EnableIBL();
                    else DisableIBL();
                }

                // While IBL is off, the copies keep their old values. A value edited during that
                // time therefore differs from its copy and is sent on the first frame after IBL is
                // switched back on.
                if (enableIBL)
                {
                    if (_V_CW_IBL_Intensity_GLOBAL_current != _V_CW_IBL_Intensity_GLOBAL)
                    {
                        _V_CW_IBL_Intensity_GLOBAL_current = _V_CW_IBL_Intensity_GLOBAL;
                        Shader.SetGlobalFloat(_V_CW_IBL_Intensity_GLOBAL_ID, _V_CW_IBL_Intensity_GLOBAL);
                    }

                    if (_V_CW_IBL_Contrast_GLOBAL_current != _V_CW_IBL_Contrast_GLOBAL)
                    {
                        _V_CW_IBL_Contrast_GLOBAL_current = _V_CW_IBL_Contrast_GLOBAL;
                        Shader.SetGlobalFloat(_V_CW_IBL_Contrast_GLOBAL_ID, _V_CW_IBL_Contrast_GLOBAL);
                    }

                    if (_V_CW_IBL_Cube_GLOBAL_current != _V_CW_IBL_Cube_GLOBAL)
                    {
                        _V_CW_IBL_Cube_GLOBAL_current = _V_CW_IBL_Cube_GLOBAL;
                        Shader.SetGlobalTexture(_V_CW_IBL_Cube_GLOBAL_ID, _V_CW_IBL_Cube_GLOBAL);
                    }
                }


                //FOG
                if (enableFog_current != enableFog)
                {
                    if (enableFog) EnableFog();
                    else DisableFog();
                }

                // Same pattern as IBL: fog values are sent only while fog is enabled, and edits
                // made while it is off are picked up on re-enable.
                if(enableFog)
                {
                    if (_V_CW_Fog_Color_GLOBAL_current != _V_CW_Fog_Color_GLOBAL)
                    {
                        _V_CW_Fog_Color_GLOBAL_current = _V_CW_Fog_Color_GLOBAL;
                        Shader.SetGlobalColor(_V_CW_Fog_Color_GLOBAL_ID, _V_CW_Fog_Color_GLOBAL);
                    }

                    if (_V_CW_Fog_Density_GLOBAL_current != _V_CW_Fog_Density_GLOBAL)
                    {
                        // The value is clamped to 0..1 before sending, and the copy stores the
                        // clamped value. For example, a density of 1.5 is sent as 1.
                        _V_CW_Fog_Density_GLOBAL_current = Mathf.Clamp01(_V_CW_Fog_Density_GLOBAL);
                        Shader.SetGlobalFloat(_V_CW_Fog_Density_GLOBAL_ID, _V_CW_Fog_Density_GLOBAL_current);
                    }

                    if (_V_CW_Fog_Start_GLOBAL_current != _V_CW_Fog_Start_GLOBAL)
                    {
                        _V_CW_Fog_Start_GLOBAL_current = _V_CW_Fog_Start_GLOBAL;
                        Shader.SetGlobalFloat(_V_CW_Fog_Start_GLOBAL_ID, _V_CW_Fog_Start_GLOBAL);
                    }

                    if (_V_CW_Fog_End_GLOBAL_current != _V_CW_Fog_End_GLOBAL)
                    {
                        _V_CW_Fog_End_GLOBAL_current = _V_CW_Fog_End_GLOBAL;
                        Shader.SetGlobalFloat(_V_CW_Fog_End_GLOBAL_ID, _V_CW_Fog_End_GLOBAL);
                    }
                }
        }

        /// <summary>
        /// Unity calls Reset when the component is added or reset in the editor. It writes defaults
        /// to the fields and their copies and sends them immediately, so Update finds nothing to
        /// change.
        /// </summary>
        public void Reset()
        {
            _V_CW_X_Bend_Size_GLOBAL_current = _V_CW_X_Bend_Size_GLOBAL = 0;
            Shader.SetGlobalFloat(_V_CW_X_Bend_Size_GLOBAL_ID, 0);

            _V_CW_Y_Bend_Size_GLOBAL_current = _V_CW_Y_Bend_Size_GLOBAL = 0;
            Shader.SetGlobalFloat(_V_CW_Y_Bend_Size_GLOBAL_ID, 0);

            _V_CW_Z_Bend_Size_GLOBAL_current = _V_CW_Z_Bend_Size_GLOBAL = 0;
            Shader.SetGlobalFloat(_V_CW_Z_Bend_Size_GLOBAL_ID, 0);

            _V_CW_Z_Bend_Bias_GLOBAL_current = _V_CW_Z_Bend_Bias_GLOBAL = 0;
            Shader.SetGlobalFloat(_V_CW_Z_Bend_Bias_GLOBAL_ID, 0);

            _V_CW_Camera_Bend_Offset_GLOBAL_current = _V_CW_Camera_Bend_Offset_GLOBAL = 0;
            Shader.SetGlobalFloat(_V_CW_Camera_Bend_Offset_GLOBAL_ID, 0);



            // Besides setting the IBL keywords to off, this also sets enableIBL and its copy to
            // false.
            DisableIBL();

            _V_CW_IBL_Intensity_GLOBAL_current = _V_CW_IBL_Intensity_GLOBAL = 1;
            Shader.SetGlobalFloat(_V_CW_IBL_Intensity_GLOBAL_ID, 1);

            _V_CW_IBL_Contrast_GLOBAL_current = _V_CW_IBL_Contrast_GLOBAL = 1;
            Shader.SetGlobalFloat(_V_CW_IBL_Contrast_GLOBAL_ID, 1);

            _V_CW_IBL_Cube_GLOBAL_current = _V_CW_IBL_Cube_GLOBAL = null;
            Shader.SetGlobalTexture(_V_CW_IBL_Cube_GLOBAL_ID, null);


            // Fog ends up disabled after a reset, even though its field default is true.
            DisableFog();

            _V_CW_Fog_Color_GLOBAL_current = _V_CW_Fog_Color_GLOBAL = Color.white;
            Shader.SetGlobalColor(_V_CW_Fog_Color_GLOBAL_ID, Color.white);

            _V_CW_Fog_Density_GLOBAL_current = _V_CW_Fog_Density_GLOBAL = 1;
            Shader.SetGlobalFloat(_V_CW_Fog_Density_GLOBAL_ID, 1);

            _V_CW_Fog_Start_GLOBAL_current = _V_CW_Fog_Start_GLOBAL = 0;
            Shader.SetGlobalFloat(_V_CW_Fog_Start_GLOBAL_ID, 0);

            _V_CW_Fog_End_GLOBAL_current = _V_CW_Fog_End_GLOBAL = 100;
            Shader.SetGlobalFloat(_V_CW_Fog_End_GLOBAL_ID, 100);

        }

        /// <summary>
        /// Looks up the shader property ID for each setting by its exact shader name. A renamed
        /// property needs its string changed here.
        /// </summary>
        void LoadIDs()
        {
            //BEND
            _V_CW_X_Bend_Size_GLOBAL_ID = Shader.PropertyToID("_V_CW_X_Bend_Size_GLOBAL");
            _V_CW_Y_Bend_Size_GLOBAL_ID = Shader.PropertyToID("_V_CW_Y_Bend_Size_GLOBAL");
            _V_CW_Z_Bend_Size_GLOBAL_ID = Shader.PropertyToID("_V_CW_Z_Bend_Size_GLOBAL");
            _V_CW_Z_Bend_Bias_GLOBAL_ID = Shader.PropertyToID("_V_CW_Z_Bend_Bias_GLOBAL");
            _V_CW_Camera_Bend_Offset_GLOBAL_ID = Shader.PropertyToID("_V_CW_Camera_Bend_Offset_GLOBAL");

            //IBL
            _V_CW_IBL_Intensity_GLOBAL_ID = Shader.PropertyToID("_V_CW_IBL_Intensity_GLOBAL");
            _V_CW_IBL_Contrast_GLOBAL_ID = Shader.PropertyToID("_V_CW_IBL_Contrast_GLOBAL");
            _V_CW_IBL_Cube_GLOBAL_ID = Shader.PropertyToID("_V_CW_IBL_Cube_GLOBAL");

            //FOG
            _V_CW_Fog_Color_GLOBAL_ID = Shader.PropertyToID("_V_CW_Fog_Color_GLOBAL");
            _V_CW_Fog_Density_GLOBAL_ID = Shader.PropertyToID("_V_CW_Fog_Density_GLOBAL");
            _V_CW_Fog_Start_GLOBAL_ID = Shader.PropertyToID("_V_CW_Fog_Start_GLOBAL");
            _V_CW_Fog_End_GLOBAL_ID = Shader.PropertyToID("_V_CW_Fog_End_GLOBAL");
        }

        /// <summary>
        /// Sends every setting whatever its copy holds. It also syncs the IBL and fog copies, but
        /// not the bend copies, so the first Update may send bend values again.
        /// </summary>
        void ForceShaderUpdate()
        {
            //BEND
            if (bIsDisabled)
                DisableBend();
            else
                EnableBend();


            //IBL
            if (enableIBL) EnableIBL();
            else DisableIBL();

            _V_CW_IBL_Intensity_GLOBAL_current = _V_CW_IBL_Intensity_GLOBAL;
            Shader.SetGlobalFloat(_V_CW_IBL_Intensity_GLOBAL_ID, _V_CW_IBL_Intensity_GLOBAL);

            _V_CW_IBL_Contrast_GLOBAL_current = _V_CW_IBL_Contrast_GLOBAL;
            Shader.SetGlobalFloat(_V_CW_IBL_Contrast_GLOBAL_ID, _V_CW_IBL_Contrast_GLOBAL);

            _V_CW_IBL_Cube_GLOBAL_current = _V_CW_IBL_Cube_GLOBAL;
            Shader.SetGlobalTexture(_V_CW_IBL_Cube_GLOBAL_ID, _V_CW_IBL_Cube_GLOBAL);


            //FOG
            if (enableFog) EnableFog();
            else DisableFog();

            _V_CW_Fog_Color_GLOBAL_current = _V_CW_Fog_Color_GLOBAL;
            Shader.SetGlobalColor(_V_CW_Fog_Color_GLOBAL_ID, _V_CW_Fog_Color_GLOBAL);

            // Same clamp as in Update, so both paths send density in the range 0..1.
            _V_CW_Fog_Density_GLOBAL_current = Mathf.Clamp01(_V_CW_Fog_Density_GLOBAL);
            Shader.SetGlobalFloat(_V_CW_Fog_Density_GLOBAL_ID, _V_CW_Fog_Density_GLOBAL_current);

            _V_CW_Fog_Start_GLOBAL_current = _V_CW_Fog_Start_GLOBAL;
            Shader.SetGlobalFloat(_V_CW_Fog_Start_GLOBAL_ID, _V_CW_Fog_Start_GLOBAL);

            _V_CW_Fog_End_GLOBAL_current = _V_CW_Fog_End_GLOBAL;
            Shader.SetGlobalFloat(_V_CW_Fog_End_GLOBAL_ID, _V_CW_Fog_End_GLOBAL);
        }




        //---------------------------------
        //BEND

        void EnableBend()
        {
            // Sends the stored bend values without touching the copies. DisableBend below sends
            // zeros, which leaves the stored values intact for re-enabling.
            Shader.SetGlobalFloat(_V_CW_X_Bend_Size_GLOBAL_ID, _V_CW_X_Bend_Size_GLOBAL);
            Shader.SetGlobalFloat(_V_CW_Y_Bend_Size_GLOBAL_ID, _V_CW_Y_Bend_Size_GLOBAL);
            Shader.SetGlobalFloat(_V_CW_Z_Bend_Size_GLOBAL_ID, _V_CW_Z_Bend_Size_GLOBAL);
            Shader.SetGlobalFloat(_V_CW_Z_Bend_Bias_GLOBAL_ID, _V_CW_Z_Bend_Bias_GLOBAL);
            Shader.SetGlobalFloat(_V_CW_Camera_Bend_Offset_GLOBAL_ID, _V_CW_Camera_Bend_Offset_GLOBAL);
        }

        void DisableBend()
        {
            Shader.SetGlobalFloat(_V_CW_X_Bend_Size_GLOBAL_ID, 0);
            Shader.SetGlobalFloat(_V_CW_Y_Bend_Size_GLOBAL_ID, 0);
            Shader.SetGlobalFloat(_V_CW_Z_Bend_Size_GLOBAL_ID, 0);
            Shader.SetGlobalFloat(_V_CW_Z_Bend_Bias_GLOBAL_ID, 0);
            Shader.SetGlobalFloat(_V_CW_Camera_Bend_Offset_GLOBAL_ID, 0);
        }



        //---------------------------------
        //IBL

        void EnableIBL()
        {
            // Sets the flag and its copy together, so Update's switch check stops firing. The
            // opposite keyword is disabled first, leaving only the ON keyword enabled.
            enableIBL_current = enableIBL = true;
            Shader.DisableKeyword("V_CW_GLOBAL_IBL_OFF");
            Shader.EnableKeyword("V_CW_GLOBAL_IBL_ON");
        }

        void DisableIBL()
        {
            enableIBL_current = enableIBL = false;
            Shader.DisableKeyword("V_CW_GLOBAL_IBL_ON");
            Shader.EnableKeyword("V_CW_GLOBAL_IBL_OFF");
        }




        //---------------------------------
        //FOG

        void EnableFog()
        {
            // Same pairing as the IBL switch, applied to the fog keywords and flags.
            enableFog_current = enableFog = true;
            Shader.DisableKeyword("V_CW_GLOBAL_FOG_OFF");
            Shader.EnableKeyword("V_CW_GLOBAL_FOG_ON");
        }

        void DisableFog()
        {
            enableFog_current = enableFog = false;
            Shader.DisableKeyword("V_CW_GLOBAL_FOG_ON");
            Shader.EnableKeyword("V_CW_GLOBAL_FOG_OFF");
        }




        /// <summary>
        /// Reads the public flags rather than the copies, so a switch made this frame is reflected
        /// before Update applies it.
        /// </summary>
        public string[] GetGlobalKeyWords()
        {
            string[] keywordStrings = new string[2];

            // Always two entries: the fog keyword at index 0, the IBL keyword at index 1.
            keywordStrings[0] = enableFog ? "V_CW_GLOBAL_FOG_ON" : "V_CW_GLOBAL_FOG_OFF";
            keywordStrings[1] = enableIBL ? "V_CW_GLOBAL_IBL_ON" : "V_CW_GLOBAL_IBL_OFF";

            return keywordStrings;
        }
    }
}
