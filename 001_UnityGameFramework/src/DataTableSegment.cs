/*
 * Describes a slice of a reference-typed source as an offset plus a length, checked once at
 * construction and immutable afterwards. Equality and hashing use all three values, so two
 * segments match only when they cover the same range of the very same source object.
 */
using System;

public struct DataTableSegment<T> where T : class
{
    private readonly T m_Source;
    private readonly int m_Offset;
    private readonly int m_Length;

    public DataTableSegment(T source, int offset, int length)
    {
        if (source == null)
        {
            throw new Exception("source is invalid");
        }

        // Offset zero is accepted while length must be at least one, so a segment never describes
        // an empty range.
        if (offset < 0)
        {
            throw new Exception("offset is invalid");
        }

        if (length <= 0)
        {
            throw new Exception("length is invalid");
        }

        m_Source = source;
        m_Offset = offset;
        m_Length = length;
    }

    public T Source
    {
        get
        {
            return m_Source;
        }
    }


    public int Offset
    {
        get
        {
            return m_Offset;
        }
    }


    public int Length
    {
        get
        {
            return m_Length;
        }
    }

    public override int GetHashCode()
    {
        return m_Source.GetHashCode() ^ m_Offset ^ m_Length;
    }

    public override bool Equals(object obj)
    {
        return obj is DataTableSegment<T> && Equals((DataTableSegment<T>)obj);
    }

    public bool Equals(DataTableSegment<T> obj)
    {
        // Because T is constrained to a class, == on the sources compares references, not
        // contents.
        return obj.m_Source == m_Source && obj.m_Offset == m_Offset && obj.m_Length == m_Length;
    }

    public static bool operator ==(DataTableSegment<T> a, DataTableSegment<T> b)
    {
        return a.Equals(b);
    }

    public static bool operator !=(DataTableSegment<T> a, DataTableSegment<T> b)
    {
        return !(a == b);
    }
}
