/// <summary>
/// Returns true for a null reference or when Equals(null) is true.
/// </summary>
public static class ObjectExtension
{
    public static bool IsNull(this object o)
    {
        return o == null || o.Equals(null);
    }

}
