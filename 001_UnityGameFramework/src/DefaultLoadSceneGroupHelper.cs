/*
 * Parses an XML scene-group table held in a TextAsset and reports each group through a callback,
 * keeping no state of its own. It expects a Root element whose SceneGroup children carry GroupName
 * and GroupType attributes, and it calls the callback once per SceneGroup, in document order.
 */
using System;
using System.IO;
using System.Xml;
using UnityEngine;
using UnityGameFramework.Runtime;

public class DefaultLoadSceneGroupHelper : ILoadSceneGroupInfoHelper
{
    public void LoadSceneGroup(object o, Action<string, int> loadCallback)
    {
        TextAsset textAsset = o as TextAsset;
        XmlDocument xml = new XmlDocument();
        xml.XmlResolver = null;
        XmlNodeList xmlNodeList;
        using (MemoryStream ms = new MemoryStream(textAsset.bytes))
        {
            xml.Load(ms);
        }

        //读取根节点
        xmlNodeList = xml.SelectSingleNode("Root").SelectNodes("SceneGroup");
        if (xmlNodeList.Count <= 0)
            return;
        foreach (XmlElement xe in xmlNodeList)
        {
            string groupName = string.Empty;
            int groupType = 0;

            //添加组
            foreach (XmlAttribute item in xe.Attributes)
            {
                switch (item.Name)
                {
                    case "GroupName":
                        groupName = item.Value;
                        break;
                    case "GroupType":
                        // A missing or non-numeric GroupType yields 0, so GroupType="x" reports 0
                        // while GroupType="2" reports 2.
                        groupType = int.TryParse(item.Value, out int type) ? type : 0;
                        break;
                }
            }
            loadCallback?.Invoke(groupName, groupType);
        }
    }
}
