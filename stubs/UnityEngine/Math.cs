// Stand-in for the Unity engine's math types. The math is real; quaternion and matrix work is handed
// to System.Numerics. The engine's space is left-handed with +Z forward and +Y up, and its matrices
// work on column vectors.
using System;
using System.Globalization;
using Numerics = System.Numerics;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3 normalized
        {
            get
            {
                float length = Mathf.Sqrt(x * x + y * y + z * z);
                return length > 1e-5f ? this / length : new Vector3(0, 0, 0);
            }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        /// <summary>
        /// Unity's Vector3 == counts vectors as equal when they are less than about 1e-5 apart.
        /// This stub compares each component exactly, so results that differ only by float rounding
        /// compare unequal here.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

        public override bool Equals(object other) { return other is Vector3 v && this == v; }
        public override int GetHashCode() { return (x, y, z).GetHashCode(); }

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return Mathf.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F3}, {1:F3}, {2:F3})", x, y, z);
        }

        internal Numerics.Vector3 ToNumerics() { return new Numerics.Vector3(x, y, z); }
    }

    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static implicit operator Vector4(Vector3 v) { return new Vector4(v.x, v.y, v.z, 0); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F3}, {1:F3}, {2:F3}, {3:F3})", x, y, z, w);
        }
    }

    public struct Quaternion
    {
        Numerics.Quaternion q;

        Quaternion(Numerics.Quaternion q)
        {
            this.q = q;
        }

        public static Quaternion identity
        {
            get { return new Quaternion(Numerics.Quaternion.Identity); }
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            return new Quaternion(Numerics.Quaternion.Slerp(a.q, b.q, Mathf.Clamp01(t)));
        }

        public static Quaternion Normalize(Quaternion q)
        {
            return new Quaternion(Numerics.Quaternion.Normalize(q.q));
        }

        /// <summary>
        /// Turns +Z onto forward and +Y toward up.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 up)
        {
            Vector3 f = forward.normalized;
            Vector3 r = Vector3.Cross(up, f).normalized;
            Vector3 u = Vector3.Cross(f, r);
            // System.Numerics works on row vectors: the rows are where +X, +Y and +Z go.
            Numerics.Matrix4x4 m = new Numerics.Matrix4x4(
                r.x, r.y, r.z, 0,
                u.x, u.y, u.z, 0,
                f.x, f.y, f.z, 0,
                0, 0, 0, 1);
            return new Quaternion(Numerics.Quaternion.CreateFromRotationMatrix(m));
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            Numerics.Vector3 v = Numerics.Vector3.Transform(point.ToNumerics(), rotation.q);
            return new Vector3(v.X, v.Y, v.Z);
        }

        internal Numerics.Quaternion ToNumerics() { return q; }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F5}, {1:F5}, {2:F5}, {3:F5})", q.X, q.Y, q.Z, q.W);
        }
    }

    /// <summary>
    /// Works on column vectors, as the engine does. It holds the System.Numerics matrix for row
    /// vectors, which is the transpose.
    /// </summary>
    public struct Matrix4x4
    {
        Numerics.Matrix4x4 transposed;

        Matrix4x4(Numerics.Matrix4x4 transposed)
        {
            this.transposed = transposed;
        }

        public float this[int row, int column]
        {
            get { return transposed[column, row]; }
        }

        public static Matrix4x4 Scale(Vector3 scale)
        {
            return new Matrix4x4(Numerics.Matrix4x4.CreateScale(scale.ToNumerics()));
        }

        /// <summary>
        /// T * R * S: scales, then turns, then moves.
        /// </summary>
        public static Matrix4x4 TRS(Vector3 position, Quaternion rotation, Vector3 scale)
        {
            return new Matrix4x4(Numerics.Matrix4x4.CreateScale(scale.ToNumerics())
                * Numerics.Matrix4x4.CreateFromQuaternion(rotation.ToNumerics())
                * Numerics.Matrix4x4.CreateTranslation(position.ToNumerics()));
        }

        /// <summary>
        /// A projection that scales x, y and z, moves z by zOffset per unit of w, and puts -z in w.
        /// </summary>
        internal static Matrix4x4 Perspective(float xScale, float yScale, float zScale, float zOffset)
        {
            // Unity's public Matrix4x4.Perspective takes a field of view, aspect and clip planes.
            // This internal one takes the finished scale and offset terms, which the stub Camera
            // works out itself.
            return new Matrix4x4(new Numerics.Matrix4x4(
                xScale, 0, 0, 0,
                0, yScale, 0, 0,
                0, 0, zScale, -1,
                0, 0, zOffset, 0));
        }

        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
        {
            return new Matrix4x4(b.transposed * a.transposed);
        }

        public override string ToString()
        {
            string text = "";
            for (int row = 0; row < 4; row++)
            {
                text += string.Format(CultureInfo.InvariantCulture, "{0:F5}\t{1:F5}\t{2:F5}\t{3:F5}\n", this[row, 0], this[row, 1], this[row, 2], this[row, 3]);
            }
            return text;
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0); } }

        /// <summary>
        /// Unity compares colors as Vector4s with the same small tolerance as vectors, while this
        /// stub needs every channel to match exactly.
        /// </summary>
        public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
        public static bool operator !=(Color x, Color y) { return !(x == y); }

        public override bool Equals(object other) { return other is Color c && this == c; }
        public override int GetHashCode() { return (r, g, b, a).GetHashCode(); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }

    public static class Mathf
    {
        public const float PI = MathF.PI;

        public static float Sin(float f) { return MathF.Sin(f); }
        public static float Cos(float f) { return MathF.Cos(f); }
        public static float Sqrt(float f) { return MathF.Sqrt(f); }
        public static float Abs(float f) { return MathF.Abs(f); }
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        public static float Clamp01(float value) { return Clamp(value, 0, 1); }

        /// <summary>
        /// True when a and b differ by less than a millionth of the larger, or by a few of the
        /// smallest steps a float can take near zero.
        /// </summary>
        public static bool Approximately(float a, float b)
        {
            return Abs(b - a) < MathF.Max(1e-6f * MathF.Max(Abs(a), Abs(b)), float.Epsilon * 8);
        }
    }
}
