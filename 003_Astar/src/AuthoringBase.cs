using System;
using System.Reflection;
using Unity.Entities;
using UnityEngine;

public class AuthoringBase : MonoBehaviour
{
    public AgentBase agent;

    /// <summary>
    /// Copies every public property and field whose name matches onto a new agent named after this
    /// type with "Authoring" replaced by "Agent", e.g. FooAuthoring to FooAgent.
    /// </summary>
    protected virtual void Awake()
    {
        // Null if no such agent type exists, which makes the GetProperties call below throw.
        var agentType = Type.GetType($"{this.GetType().Name.Replace("Authoring", "Agent")}");
        var type = GetType();


        // ReSharper disable once PossibleNullReferenceException
        agent = Activator.CreateInstance(agentType) as AgentBase;

        PropertyInfo[] pInfos = agentType.GetProperties();
        PropertyInfo[] pInfos2 = type.GetProperties();
        for (int j = 0; j < pInfos2.Length; j++)
        {
            for (int i = 0; i < pInfos.Length; i++)
            {
                if (pInfos2[j].Name == pInfos[i].Name)
                {
                    // Matching is by name only; differing types make SetValue throw, and read-only
                    // agent properties also throw.
                    var t = pInfos2[j].GetValue(this); pInfos[i].SetValue(agent, t);
                }
            }
        }
        FieldInfo[] pInfos3 = agentType.GetFields();
        FieldInfo[] pInfos4 = type.GetFields();

        for (int j = 0; j < pInfos4.Length; j++)
        {
            for (int i = 0; i < pInfos3.Length; i++)
            {
                if (pInfos4[j].Name == pInfos3[i].Name)
                {
                    var t = pInfos4[j].GetValue(this); pInfos3[i].SetValue(agent, t);
                }
            }
        }
    }

    protected virtual void Start()
    {
       
    }
    /// <summary>
    /// Requires Awake to have run so agent is set.
    /// </summary>
    public virtual void AddToEntity(Entity targetEntity)
    {
        if (agent == null) { Debug.LogError("agent is null"); return; }
        agent.AddAuthoringDataToEntity(targetEntity);
    }
}
