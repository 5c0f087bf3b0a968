/// <summary>
/// Notifying bool: setting Value to a different bool calls subscribers, and bools convert to it
/// implicitly.
/// </summary>
public class ChangeBool : ChangeVariable<bool>
{
    public ChangeBool(bool b) { m_Variable = b; }
    public bool Value { get { return Val; } set { Val = value; } }
    public static implicit operator ChangeBool(bool v) => new ChangeBool(v);
}
