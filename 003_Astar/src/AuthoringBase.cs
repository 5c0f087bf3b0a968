/*
 * MonoBehaviour that, on Awake, creates the agent paired with its class and copies its own public
 * values into it. AddToEntity then passes those values to an entity.
 */
using System;
using System.Reflection;
using Unity.Entities;
using UnityEngine;

public class AuthoringBase : MonoBehaviour
{
    public AgentBase agent;

    protected virtual void Awake()
    {
        // The agent class name is this class's name with "Authoring" replaced by "Agent", so
        // UnitAuthoring becomes UnitAgent.
        var agentType = Type.GetType($"{this.GetType().Name.Replace("Authoring", "Agent")}");
        var type = GetType();


        // ReSharper disable once PossibleNullReferenceException
        agent = Activator.CreateInstance(agentType) as AgentBase;

        // Public properties, and then public fields, are copied whenever their names match. Types
        // are not compared, so SetValue throws if they are incompatible.
        PropertyInfo[] agentProperties = agentType.GetProperties();
        PropertyInfo[] ownProperties = type.GetProperties();
        for (int j = 0; j < ownProperties.Length; j++)
        {
            for (int i = 0; i < agentProperties.Length; i++)
            {
                if (ownProperties[j].Name == agentProperties[i].Name)
                {
                    agentProperties[i].SetValue(agent, ownProperties[j].GetValue(this));
                }
            }
        }
        FieldInfo[] agentFields = agentType.GetFields();
        FieldInfo[] ownFields = type.GetFields();

        for (int j = 0; j < ownFields.Length; j++)
        {
            for (int i = 0; i < agentFields.Length; i++)
            {
                if (ownFields[j].Name == agentFields[i].Name)
                {
                    agentFields[i].SetValue(agent, ownFields[j].GetValue(this));
                }
            }
        }
    }

    protected virtual void Start()
    {
       
    }
    public virtual void AddToEntity(Entity targetEntity)
    {
        // Guards against use before Awake, or when the created object is not an AgentBase.
        if (agent == null) { Debug.LogError("agent is null"); return; }
        agent.AddAuthoringDataToEntity(targetEntity);
    }
}
