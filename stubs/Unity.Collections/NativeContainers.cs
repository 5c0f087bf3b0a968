// Stand-in for Unity.Collections: the native containers, held in managed lists.
using System;
using System.Collections.Generic;

namespace Unity.Collections
{
    public enum Allocator
    {
        Temp,
        TempJob,
    }

    /// <summary>Copies of the struct share one storage, as native memory would.</summary>
    public struct NativeArray<T> : IDisposable where T : struct
    {
        internal List<T> m_Items;

        public NativeArray(T[] array, Allocator allocator) { m_Items = new List<T>(array); }

        public NativeArray(int length, Allocator allocator) { m_Items = new List<T>(new T[length]); }

        internal NativeArray(List<T> items) { m_Items = items; }

        public int Length => m_Items.Count;
        public bool IsCreated => m_Items != null;

        public T this[int index]
        {
            get => m_Items[index];
            set => m_Items[index] = value;
        }

        public T[] ToArray() => m_Items.ToArray();
        public void Dispose() { }
    }

    /// <summary>Copies of the struct share one storage, as native memory would.</summary>
    public struct NativeList<T> : IDisposable where T : struct
    {
        internal List<T> m_Items;

        public NativeList(Allocator allocator) { m_Items = new List<T>(); }

        public int Length => m_Items.Count;
        public bool IsCreated => m_Items != null;

        public T this[int index]
        {
            get => m_Items[index];
            set => m_Items[index] = value;
        }

        public void Add(T value) => m_Items.Add(value);

        public void Clear() => m_Items.Clear();

        /// <summary>The last item takes the place of the removed one.</summary>
        public void RemoveAtSwapBack(int index)
        {
            int last = m_Items.Count - 1;
            m_Items[index] = m_Items[last];
            m_Items.RemoveAt(last);
        }

        public bool Contains(T value) => m_Items.Contains(value);

        /// <summary>A view of the same items.</summary>
        public static implicit operator NativeArray<T>(NativeList<T> list) => new NativeArray<T>(list.m_Items);

        public void Dispose() { }
    }

    /// <summary>A string of up to 29 bytes of UTF-8, kept by value.</summary>
    [Serializable]
    public struct NativeString32 : IEquatable<NativeString32>
    {
        private string m_Value;

        public NativeString32(string source) { m_Value = source; }

        public static implicit operator NativeString32(string source) => new NativeString32(source);
        public bool Equals(NativeString32 other) => ToString() == other.ToString();
        public override bool Equals(object obj) => obj is NativeString32 s && Equals(s);
        public override int GetHashCode() => ToString().GetHashCode();
        public override string ToString() => m_Value ?? string.Empty;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class DeallocateOnJobCompletionAttribute : Attribute { }
}
