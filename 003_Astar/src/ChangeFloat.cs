/// <summary>
/// Notifying float: setting Value to a different float calls subscribers, which can also attach
/// through the Event add and remove accessors.
/// </summary>
public class ChangeFloat : ChangeVariable<float>
{
    public event OnVariableChanged<float> Event
    {
        add { m_OnVariableChanged += value; }
        remove { m_OnVariableChanged -= value; }
    }
    public ChangeFloat(float b) { m_Variable = b; }
    public float Value { get { return Val; } set { Val = value; } }
    public static implicit operator ChangeFloat(float v) => new ChangeFloat(v);

}
