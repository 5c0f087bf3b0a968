/// <summary>
/// Notifying string: assigning a different string to Value calls the subscribers.
/// </summary>
public class ChangeString : ChangeVariable<string>
{
    public ChangeString(string val) { m_Variable = val; }
    public string Value { get { return Val; } set { Val = value; } }
}
