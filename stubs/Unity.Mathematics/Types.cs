// Stand-in for Unity.Mathematics: the vector and matrix types with real arithmetic.
using System;
#pragma warning disable CS8981 // lower-case type names, as the library spells them

namespace Unity.Mathematics
{
    [Serializable]
    public struct int3 : IEquatable<int3>
    {
        public int x;
        public int y;
        public int z;

        public int3(int x, int y, int z) { this.x = x; this.y = y; this.z = z; }

        public static implicit operator int3(int v) => new int3(v, v, v);
        /// <summary>Each component is truncated toward zero.</summary>
        public static explicit operator int3(float3 v) => new int3((int)v.x, (int)v.y, (int)v.z);

        public static int3 operator +(int3 a, int3 b) => new int3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static int3 operator -(int3 a, int3 b) => new int3(a.x - b.x, a.y - b.y, a.z - b.z);
        /// <summary>
        /// Gives one bool for the whole vector, unlike Unity.Mathematics, where == on int3 compares
        /// each component and gives a bool3.
        /// </summary>
        public static bool operator ==(int3 a, int3 b) => a.Equals(b);
        public static bool operator !=(int3 a, int3 b) => !a.Equals(b);
        public bool Equals(int3 o) => x == o.x && y == o.y && z == o.z;
        public override bool Equals(object o) => o is int3 v && Equals(v);
        public override int GetHashCode() => (x * 73856093) ^ (y * 19349663) ^ (z * 83492791);
        public override string ToString() => string.Format("int3({0}, {1}, {2})", x, y, z);
    }

    [Serializable]
    public struct float3 : IEquatable<float3>
    {
        public float x;
        public float y;
        public float z;

        public float3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static float3 zero => new float3(0, 0, 0);

        public static implicit operator float3(float v) => new float3(v, v, v);
        public static implicit operator float3(int3 v) => new float3(v.x, v.y, v.z);
        public static float3 operator +(float3 a, float3 b) => new float3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static float3 operator -(float3 a, float3 b) => new float3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static float3 operator -(float3 a) => new float3(-a.x, -a.y, -a.z);
        public static float3 operator *(float3 a, float b) => new float3(a.x * b, a.y * b, a.z * b);
        public static float3 operator *(float3 a, float3 b) => new float3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static float3 operator /(float3 a, float b) => new float3(a.x / b, a.y / b, a.z / b);
        public static float3 operator /(float3 a, float3 b) => new float3(a.x / b.x, a.y / b.y, a.z / b.z);
        public static implicit operator UnityEngine.Vector3(float3 v) => new UnityEngine.Vector3(v.x, v.y, v.z);
        public static implicit operator float3(UnityEngine.Vector3 v) => new float3(v.x, v.y, v.z);
        /// <summary>
        /// One bool here, whereas Unity.Mathematics gives a bool3 of per-component results for ==
        /// and !=.
        /// </summary>
        public static bool operator ==(float3 a, float3 b) => a.Equals(b);
        public static bool operator !=(float3 a, float3 b) => !a.Equals(b);
        public bool Equals(float3 o) => x == o.x && y == o.y && z == o.z;
        public override bool Equals(object o) => o is float3 v && Equals(v);
        public override int GetHashCode() => System.HashCode.Combine(x, y, z);
        public override string ToString() => string.Format("float3({0}f, {1}f, {2}f)", x, y, z);
    }

    [Serializable]
    public struct float4 : IEquatable<float4>
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public float4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public bool Equals(float4 o) => x == o.x && y == o.y && z == o.z && w == o.w;
        public override bool Equals(object o) => o is float4 v && Equals(v);
        public override int GetHashCode() => System.HashCode.Combine(x, y, z, w);
    }

    /// <summary>A column-major 4x4 matrix: c0..c3 are its columns.</summary>
    [Serializable]
    public struct float4x4
    {
        public float4 c0;
        public float4 c1;
        public float4 c2;
        public float4 c3;

        public float4x4(float4 c0, float4 c1, float4 c2, float4 c3) { this.c0 = c0; this.c1 = c1; this.c2 = c2; this.c3 = c3; }

        public static float4x4 zero => new float4x4();

        public static implicit operator UnityEngine.Matrix4x4(float4x4 m) => new UnityEngine.Matrix4x4(
            new UnityEngine.Vector4(m.c0.x, m.c0.y, m.c0.z, m.c0.w), new UnityEngine.Vector4(m.c1.x, m.c1.y, m.c1.z, m.c1.w),
            new UnityEngine.Vector4(m.c2.x, m.c2.y, m.c2.z, m.c2.w), new UnityEngine.Vector4(m.c3.x, m.c3.y, m.c3.z, m.c3.w));

        public static implicit operator float4x4(UnityEngine.Matrix4x4 m) => new float4x4(
            new float4(m.m00, m.m10, m.m20, m.m30), new float4(m.m01, m.m11, m.m21, m.m31),
            new float4(m.m02, m.m12, m.m22, m.m32), new float4(m.m03, m.m13, m.m23, m.m33));
    }

    [Serializable]
    public struct float2 : IEquatable<float2>
    {
        public float x;
        public float y;

        public float2(float x, float y) { this.x = x; this.y = y; }

        public static float2 operator +(float2 a, float2 b) => new float2(a.x + b.x, a.y + b.y);
        public static float2 operator -(float2 a, float2 b) => new float2(a.x - b.x, a.y - b.y);
        public static float2 operator *(float2 a, float b) => new float2(a.x * b, a.y * b);
        public static implicit operator UnityEngine.Vector2(float2 v) => new UnityEngine.Vector2(v.x, v.y);
        public static implicit operator float2(UnityEngine.Vector2 v) => new float2(v.x, v.y);
        public bool Equals(float2 o) => x == o.x && y == o.y;
        public override bool Equals(object o) => o is float2 v && Equals(v);
        public override int GetHashCode() => System.HashCode.Combine(x, y);
        public override string ToString() => string.Format("float2({0}f, {1}f)", x, y);
    }

    [Serializable]
    public struct int2 : IEquatable<int2>
    {
        public int x;
        public int y;

        public int2(int x, int y) { this.x = x; this.y = y; }

        /// <summary>
        /// One bool here, whereas the library's == on int2 gives a bool2.
        /// </summary>
        public static bool operator ==(int2 a, int2 b) => a.Equals(b);
        public static bool operator !=(int2 a, int2 b) => !a.Equals(b);
        public bool Equals(int2 o) => x == o.x && y == o.y;
        public override bool Equals(object o) => o is int2 v && Equals(v);
        public override int GetHashCode() => (x * 73856093) ^ (y * 19349663);
        public override string ToString() => string.Format("int2({0}, {1})", x, y);
    }

    /// <summary>A rotation as x, y, z, w in value.</summary>
    [Serializable]
    public struct quaternion : IEquatable<quaternion>
    {
        public float4 value;

        public quaternion(float x, float y, float z, float w) { value = new float4(x, y, z, w); }

        public static readonly quaternion identity = new quaternion(0, 0, 0, 1);

        /// <summary>Angles in radians; z is applied first, then x, then y.</summary>
        public static quaternion Euler(float3 xyz)
        {
            const float toDegrees = 180f / (float)Math.PI;
            return UnityEngine.Quaternion.Euler(xyz.x * toDegrees, xyz.y * toDegrees, xyz.z * toDegrees);
        }

        public static implicit operator UnityEngine.Quaternion(quaternion q) => new UnityEngine.Quaternion(q.value.x, q.value.y, q.value.z, q.value.w);
        public static implicit operator quaternion(UnityEngine.Quaternion q) => new quaternion(q.x, q.y, q.z, q.w);
        public bool Equals(quaternion o) => value.Equals(o.value);
        public override bool Equals(object o) => o is quaternion q && Equals(q);
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => string.Format("quaternion({0}f, {1}f, {2}f, {3}f)", value.x, value.y, value.z, value.w);
    }

    /// <summary>The math functions the callers use.</summary>
    public static class math
    {
        public static int abs(int x) => Math.Abs(x);
        public static int min(int x, int y) => x < y ? x : y;
        public static int clamp(int x, int a, int b) => Math.Max(a, Math.Min(b, x));
        public static float lerp(float x, float y, float s) => x + s * (y - x);
        public static float sqrt(float x) => (float)Math.Sqrt(x);
    }
}
