/*
 * Moves LabelComponent labels between entities and text. It builds a component from its own labels
 * field or from parsed content, and copies an entity's labels into that field before calling
 * Serializable().
 */
using System.Collections.Generic;
using System.Linq;
using Unity.Entities;
using UnityEngine;

public class LabelComponentAgent : ComponentDataAgent
{
    public List<GameEnum.Label> labels = null;

    /// <summary>
    /// Adds a LabelComponent with the labels that the authoring component copied here.
    /// </summary>
    public override void AddAuthoringDataToEntity(Entity entity)
    {
        // labels must have been filled before this call. ToList gives the component its own copy,
        // so later changes to the agent's list do not reach the entity.
        entity.AddComponentObject(new LabelComponent { labels = labels.ToList() });
    }

    public override void AddDeserializableDataToEntity(Entity entity, string content)
    {
        var parsedAgent = Deserializable<LabelComponentAgent>(content);

        var labelComponent = new LabelComponent();
        labelComponent.labels = parsedAgent.labels.ToList();
        entity.AddComponentObject(labelComponent);
    }

    public override string GetSerializableData(Entity entity)
    {
        var labelComponent = entity.GetComponentObject<LabelComponent>();
        // Overwrites this agent's own field, so the agent keeps the labels of the last entity it
        // serialized.
        labels = labelComponent.labels.ToList();
        return Serializable();
    }
}
