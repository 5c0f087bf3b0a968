/*
 * Reads the same Root/EntityGroup XML layout as the group loader and walks each Entity element
 * inside each group. For each Entity it makes exactly one callback call with the entity name, its
 * address key and its group name. Unlike the group loader it does not throw when there are no
 * groups; it simply makes no calls.
 */
using System;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// 默认实体配置加载帮助类，读取Xml文件
/// </summary>
public class DefaultLoadEntityInfoHelper : ILoadEntityInfoHelper
{
    public void LoadEntityInfo(object o, Action<string, string, string> loadContent)
    {
        // Any object that is not a TextAsset becomes null here, and the following bytes access
        // throws.
        TextAsset textAsset = o as TextAsset;
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        using (MemoryStream ms = new MemoryStream(textAsset.bytes))
        {
            xmlDoc.Load(ms);
        }
        XmlNode xmlNode = xmlDoc.SelectSingleNode("Root");
        XmlNodeList entityGroupNodeList = xmlNode.SelectNodes("EntityGroup");

        foreach (XmlElement entityGroupElement in entityGroupNodeList)
        {
            var entityNodeList = entityGroupElement.SelectNodes("Entity");
            //遍历实体配置表
            foreach (XmlElement entityElement in entityNodeList)
            {
                // This is read inside the entity loop, so an entityGroupName override on one
                // entity never carries over to the next. GetAttribute returns an empty string when
                // groupName is absent.
                string entityGroupName = entityGroupElement.GetAttribute("groupName");
                // An entity without entityName or entityAddressKey reports an empty string, not
                // null, for that value.
                string entityName = string.Empty;
                string entityAssetName = string.Empty;
                foreach (XmlAttribute attribute in entityElement.Attributes)
                {
                    switch (attribute.Name)
                    {
                        case "entityName":
                            entityName = attribute.Value;
                            break;
                        case "entityAddressKey":
                            entityAssetName = attribute.Value;
                            break;
                        case "entityGroupName":
                            {
                                // An entity may override its enclosing group name; an empty
                                // override keeps the parent group. Each entity starts from the
                                // group's own name.
                                if (!attribute.Value.IsNullOrEmpty())
                                {
                                    entityGroupName = attribute.Value;
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
                // Example: given `<EntityGroup groupName="A"><Entity entityName="E"
                // entityAddressKey="K"/></EntityGroup>`, the callback receives ("E","K","A").
                // Adding entityGroupName="B" to the Entity gives ("E","K","B"), and
                // entityGroupName="" still gives "A".
                loadContent?.Invoke(entityName, entityAssetName, entityGroupName);
            }
        }
    }
}
