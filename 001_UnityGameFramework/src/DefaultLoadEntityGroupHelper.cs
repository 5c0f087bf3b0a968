/*
 * Parses an XML text asset whose Root element holds EntityGroup elements. For each EntityGroup it
 * creates a DefaultEntityGroup object under the framework's entity transform. It then passes the
 * element's groupName and groupAddressKey attributes, together with the new group, to the caller's
 * callback.
 */
using System;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// 默认实体加载组帮助类
/// </summary>
public class DefaultLoadEntityGroupHelper : ILoadEntityGroupHelper
{
    public void LoadEntityGroupInfo(object o, Action<string, string, IEntityGroup> loadContent)
    {
        // The `as` cast gives null for anything but a TextAsset, and reading bytes from null then
        // throws.
        TextAsset textAsset = o as TextAsset;
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, external DTDs and entities referenced by the XML are not fetched while
        // loading.
        xmlDoc.XmlResolver = null;
        using (MemoryStream ms = new MemoryStream(textAsset.bytes))
        {
            xmlDoc.Load(ms);
        }
        XmlNode xmlNode = xmlDoc.SelectSingleNode("Root");
        XmlNodeList entityGroupsNodeList = xmlNode.SelectNodes("EntityGroup");
        // A file with no EntityGroup element under Root is treated as a config error and throws
        // before any group is created.
        if (entityGroupsNodeList.Count <= 0)
        {
            throw new Exception("no entity group in config");
        }

        foreach (XmlElement entityGroupsElement in entityGroupsNodeList)
        {
            // An absent attribute stays null and reaches the callback as null, and attributes with
            // other names are ignored.
            string groupName = null;
            string groupAddressKey = null;
            foreach (XmlAttribute attribute in entityGroupsElement.Attributes)
            {
                switch (attribute.Name)
                {
                    case "groupName":
                        groupName = attribute.Value;
                        break;
                    case "groupAddressKey":
                        groupAddressKey = attribute.Value;
                        break;
                    default:
                        break;
                }
            }
            DefaultEntityGroup entityGroup = Utility.Unity.NewT<DefaultEntityGroup>
                (groupName, Framework.Entity.transform, true);
            // A null callback still creates every group object; the groups are just not reported.
            loadContent?.Invoke(groupName, groupAddressKey, entityGroup);
        }
    }
}
