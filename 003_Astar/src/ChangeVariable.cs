/*
 * Holds a value that reports its changes. Subclass constructors store into m_Variable directly, so
 * they notify nobody. Writes through Val notify the subscribed delegate only when the value
 * differs. Subscribers come and go through Subscribe and Unsubscribe, and ClearDelegate drops all
 * of them at once. A subscriber's exception is caught and logged, and the new value stays stored.
 */
using UnityEngine;
public abstract class ChangeVariable<T> : System.IFormattable
{
    protected T m_Variable;
    protected OnVariableChanged<T> m_OnVariableChanged;

    public void Subscribe(OnVariableChanged<T> onVariableChanged)
    {
        m_OnVariableChanged += onVariableChanged;
    }

    public void Unsubscribe(OnVariableChanged<T> onVariableChanged)
    {
        m_OnVariableChanged -= onVariableChanged;
    }

    protected T Val
    {
        get { return m_Variable; }
        set
        {
            // Static object.Equals treats two nulls as equal, so assigning null over null notifies
            // nobody.
            if (!Equals(m_Variable, value))
            {
                m_Variable = value;
                try
                {
                    m_OnVariableChanged?.Invoke(m_Variable);
                }
                catch (System.Exception e)
                {
                    Debug.LogError(string.Format("'{0} variable is Error'--{1}",m_Variable,e));
                }
            }
        }
    }
    public void ClearDelegate() => m_OnVariableChanged = null;

    /// <summary>
    /// Format and provider are ignored, and the held value's own ToString is returned.
    /// </summary>
    public string ToString(string format, System.IFormatProvider formatProvider)
        => m_Variable.ToString();
}
