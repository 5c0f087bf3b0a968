/*
 * Managed component that holds an entity's list of GameEnum.Label values. FillLabels turns names
 * into labels. GenerateAuthoringComponent creates an authoring MonoBehaviour so the component can
 * be set up in the editor.
 */
using System.Collections.Generic;
using Unity.Entities;
using UnityEngine;

[GenerateAuthoringComponent]
public class LabelComponent : IComponentData
{
    [HideInInspector]
    public List<GameEnum.Label> labels = new List<GameEnum.Label>();

    /// <summary>
    /// zh是否含有某标签
    /// en is label exist
    /// </summary>
    /// <param name="label"></param>
    /// <returns></returns>
    public bool Contains(GameEnum.Label label)
    {
        return labels.Contains(label);
    }

    public void FillLabels(params string[] names)
    {
        for (int i = 0; i < names.Length; i++)
        {
            string n = names[i];
            // Enum.TryParse is case-sensitive here, and it also accepts numeric strings. Labels
            // already in the list are skipped, and unknown names are logged and skipped, so the
            // list keeps first-seen order without duplicates.
            if (System.Enum.TryParse<GameEnum.Label>(n, out var label))
            {
                if (!labels.Contains(label))
                {
                    labels.Add(label);
                }
            }
            else
            {
                Debug.LogError("lbael name is error: " + n);
            }
        }
    }
}
