/*
 * A notifying bool that titled claims can override by priority. A titled SetValue replaces any
 * earlier claim with the same title. An untitled call only takes effect when no claims are held or
 * when its priority reaches the top claim's. Setting Value counts as an untitled call at priority
 * 0.
 */
using System.Collections.Generic;
/// <summary>
/// The bool is decided by titled claims. Claims are kept highest priority first, and the value
/// follows the first claim. SetValue and Remove notify subscribers when the value changes.
/// </summary>
public class PriorityBool : ChangeVariable<bool>
{
    public LinkedList<PriorityBoolNode> priorityBoolNodes = new LinkedList<PriorityBoolNode>();
    public PriorityBool(bool b) { m_Variable = b; }
    public bool Value { get { return Val; } set { SetValue(value, 0, string.Empty); } }
    public static implicit operator PriorityBool(bool v) => new PriorityBool(v);

    public void SetValue(bool value, int priority = 0, string title = null)
    {
        // With no claims held, the value is applied whatever the priority, and a titled claim
        // becomes the only node.
        if (priorityBoolNodes.Count <= 0)
        {
            if (!string.IsNullOrEmpty(title))
            {
                priorityBoolNodes.AddFirst(new PriorityBoolNode(value, priority, title));  
            }
            Val = value;
            return;
        }
        if (string.IsNullOrEmpty(title))
        {
            // Ties favour the untitled call, which applies its value but stores nothing. The next
            // titled SetValue or Remove then recomputes the value from the top claim.
            if (priority >= priorityBoolNodes.First.Value.priority)
            {
                Val = value;
            }
        }
        else
        {
            for (var node = priorityBoolNodes.First; node != null; node = node.Next)
            {
                if (node.Value.title == title)
                {
                    priorityBoolNodes.Remove(node);
                    break;
                }
            }
            Insert(new PriorityBoolNode(value, priority, title));
            if (priorityBoolNodes.Count >0)
            {
                Val = priorityBoolNodes.First.Value.value;
            }
            else
            {
                Val = value;
            }
        }

    }

    public void Remove(string title)
    {
        for (var node = priorityBoolNodes.First; node != null; node = node.Next)
        {
            if (node.Value.title == title)
            {
                priorityBoolNodes.Remove(node);
                break;
            }
        }
        // Removing the last claim leaves the value as it is; it does not revert.
        if (priorityBoolNodes.Count > 0)
        {
            Val = priorityBoolNodes.First.Value.value;
        }
    }

    /// <summary>
    /// Places the claim before the first node of equal or lower priority, so among equal priorities
    /// the newest claim comes first and wins. For example, with claims 5 and 0, inserting another 5
    /// gives new 5, old 5, 0.
    /// </summary>
    private void Insert(PriorityBoolNode priorityBoolNode)
    {
        for (var node = priorityBoolNodes.First; node != null; node = node.Next)
        {
            if (node.Value.priority <= priorityBoolNode.priority)
            {
                priorityBoolNodes.AddBefore(node, priorityBoolNode);
                return;
            }
        }
        priorityBoolNodes.AddLast(priorityBoolNode);
    }
}

/// <summary>
/// One claim: a value with its priority and the title used to replace or remove it.
/// </summary>
public struct PriorityBoolNode
{
    public string title;
    /// <summary>
    /// 默认优先级为0
    /// </summary>
    public int priority;
    public bool value;
    public PriorityBoolNode(bool value, int priority, string title)
    {
        this.value = value;
        this.priority = priority;
        this.title = title;
    }
}
