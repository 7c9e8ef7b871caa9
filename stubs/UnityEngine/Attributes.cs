// Stand-in for the Unity engine's script attributes: markers only, nothing reads them here.
using System;

namespace UnityEngine
{
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    public sealed class HideInInspector : Attribute
    {
    }
}

namespace UnityEngine.Serialization
{
    // Holds nothing: src/BEND_TYPE.cs imports this namespace, and a namespace needs a type to be seen.
    internal static class NamespaceMarker
    {
    }
}
