// Stand-in for the Unity engine's camera: nothing is drawn; it keeps the settings and the projection
// matrix that scripts set and read.
using System;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = Color.black;

        const float aspect = 16f / 9f;
        const float nearClipPlane = 0.3f;
        const float farClipPlane = 1000f;

        Matrix4x4? customProjection;

        /// <summary>
        /// The matrix last set, or, after ResetProjectionMatrix, a perspective one from fieldOfView,
        /// aspect and the clip planes.
        /// </summary>
        public Matrix4x4 projectionMatrix
        {
            get { return customProjection ?? Perspective(); }
            set { customProjection = value; }
        }

        public void ResetProjectionMatrix()
        {
            customProjection = null;
        }

        // Nothing is rendered here, so the view and culling matrices are always the engine's own.
        public void ResetWorldToCameraMatrix()
        {
        }

        public void ResetCullingMatrix()
        {
        }

        Matrix4x4 Perspective()
        {
            float cot = 1f / MathF.Tan(fieldOfView * Mathf.PI / 360f);
            float depth = nearClipPlane - farClipPlane;
            return Matrix4x4.Perspective(cot / aspect, cot, (farClipPlane + nearClipPlane) / depth, 2 * farClipPlane * nearClipPlane / depth);
        }
    }
}
