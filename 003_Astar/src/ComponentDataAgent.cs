/// <summary>
/// Abstract AgentBase subclass that adds no members of its own.
/// </summary>
public abstract class ComponentDataAgent : AgentBase
{
    protected ComponentDataAgent()
    {
    }
}
