/*
 * Shared constants for the Curved World code: two tag and keyword name strings, a green color, and
 * the BAKE_INFO result codes.
 */
using UnityEngine;


namespace VacuumShaders.CurvedWorld
{
    public static class CurvedWorld_Globals
	{
		public static string curvedWorldTag = "CurvedWorldTag";
        public static string curvedWorldBakedKeywords = "CurvedWorldBakedKeywords";

        public static Color green = new Color(0.1f, 0.6f, 0.1f);
    }


    public enum BAKE_INFO
    {
        Ok,
        MaterialIsNull,
        NotCurvedWorldShader,
        AlreadyBaked,
        FileExists
    }
}
