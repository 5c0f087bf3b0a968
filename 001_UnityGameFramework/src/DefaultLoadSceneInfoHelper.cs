/*
 * Parses the same Root/SceneGroup XML layout as the group helper, but walks the SceneInfo children
 * of every group. Each scene is reported with its addressable key, owning group name, load mode
 * and activation flag. There is one callback per SceneInfo element, in document order, and no
 * state is kept between calls.
 */
using System;
using System.IO;
using System.Xml;
using UnityEngine;
using UnityGameFramework.Runtime;

public class DefaultLoadSceneInfoHelper : ILoadSceneInfoHelper
{
    public void LoadSceneInfo(object o, Action<string, string ,string, int, bool> loadCallback)
    {
        TextAsset textAsset = o as TextAsset;
        XmlDocument xml = new XmlDocument();
        // Clearing the resolver stops XmlDocument from fetching external DTDs or entities while
        // the bytes are loaded.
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
            //遍历所有子节点
            string groupName = xe.GetAttribute("GroupName");
            XmlNodeList nodeList = xe.SelectNodes("SceneInfo");
            if (nodeList.Count <= 0)
                continue;

            foreach (XmlElement xes in nodeList)
            {
                string sceneName = string.Empty;
                string addressKey = string.Empty;
                int loadMode = 0;
                bool setActive = true;
                foreach (XmlAttribute item in xes.Attributes)
                {
                    switch (item.Name)
                    {
                        case "SceneName":
                            sceneName = item.Value;
                            break;
                        case "AddressableKey":
                            addressKey = item.Value;
                            break;
                        case "LoadSceneMode":
                            loadMode = int.TryParse(item.Value, out int result) ? result : 0;
                            break;
                        // Only TRUE or FALSE, in any letter case, changes the flag; any other text
                        // leaves the default of true.
                        case "SetActive":
                            if(item.Value.Equals("TRUE", StringComparison.OrdinalIgnoreCase))
                            {
                                setActive = true;
                            }
                            else if(item.Value.Equals("FALSE", StringComparison.OrdinalIgnoreCase))
                            {
                                setActive = false;
                            }
                            break;
                    }
                }
                //添加sceneInfo
                loadCallback?.Invoke(sceneName, addressKey, groupName, loadMode, setActive);
            }
        }
    }
}
