// Stand-in for Unity.Mathematics: int2 and the math functions the game calls.
using System;

#pragma warning disable CS8981 // math is lower case as in Unity.Mathematics

namespace Unity.Mathematics
{
    [Serializable]
    public struct int2 : IEquatable<int2>
    {
        public int x;
        public int y;

        public int2(int x, int y) { this.x = x; this.y = y; }

        public static bool operator ==(int2 a, int2 b) => a.Equals(b);
        public static bool operator !=(int2 a, int2 b) => !a.Equals(b);
        public bool Equals(int2 o) => x == o.x && y == o.y;
        public override bool Equals(object o) => o is int2 v && Equals(v);
        public override int GetHashCode() => (x * 73856093) ^ (y * 19349663);
        public override string ToString() => string.Format("int2({0}, {1})", x, y);
    }

    public static class math
    {
        public static float sqrt(float x) => (float)Math.Sqrt(x);

        public static int clamp(int x, int a, int b) => Math.Max(a, Math.Min(b, x));
    }
}
