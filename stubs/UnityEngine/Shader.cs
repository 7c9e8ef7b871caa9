// Stand-in for the Unity engine's global shader state, textures and log. Nothing is drawn: the global
// values and keywords that scripts send are recorded, so that they can be read back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Records global shader values and keywords in static tables instead of rendering; getters map
    /// the name to its id and give the type's default when the value is unset or of another type.
    /// </summary>
    public class Texture : Object
    {
    }

    public class Cubemap : Texture
    {
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Shader
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        static readonly Dictionary<int, object> values = new Dictionary<int, object>();
        static readonly HashSet<string> keywords = new HashSet<string>();

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id))
            {
                id = ids.Count + 1;
                ids.Add(name, id);
            }
            return id;
        }

        public static void SetGlobalFloat(int nameID, float value) { values[nameID] = value; }
        public static void SetGlobalVector(int nameID, Vector4 value) { values[nameID] = value; }
        public static void SetGlobalColor(int nameID, Color value) { values[nameID] = value; }
        public static void SetGlobalTexture(int nameID, Texture value) { values[nameID] = value; }

        public static float GetGlobalFloat(string name) { return Get<float>(name); }
        public static Vector4 GetGlobalVector(string name) { return Get<Vector4>(name); }
        public static Color GetGlobalColor(string name) { return Get<Color>(name); }
        public static Texture GetGlobalTexture(string name) { return Get<Texture>(name); }

        static T Get<T>(string name)
        {
            return values.TryGetValue(PropertyToID(name), out object value) && value is T typed ? typed : default;
        }

        public static void EnableKeyword(string keyword) { keywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { keywords.Remove(keyword); }
        public static bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }
    }
}
