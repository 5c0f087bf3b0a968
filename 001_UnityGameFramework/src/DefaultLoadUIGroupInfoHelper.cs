/*
 * Reads UI group settings from the Root/UIGroup elements of an XML TextAsset and creates one
 * DefaultUIGroup object per element under the UI root. Each group's name, address key, depth,
 * flags and new object are then handed to the callback. The object is created even when the
 * callback is null.
 */
using GameFramework.Resource;
using System;
using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityGameFramework.Runtime;

public class DefaultLoadUIGroupInfoHelper : ILoadUIGroupInfoHelper
{
    public void LoadUIGroupInfo(object o, Action<string, string, int, bool, bool, IUIGroup> loadContent)
    {
        TextAsset textAsset = o as TextAsset;

        //处理XML数据
        XmlDocument xml = new XmlDocument();
        // As in the other loaders, no external DTD or entity is fetched during Load.
        xml.XmlResolver = null;
        XmlNodeList xmlNodeList;
        using (MemoryStream ms = new MemoryStream(textAsset.bytes))
        {
            xml.Load(ms);
        }

        //读取根节点
        xmlNodeList = xml.SelectSingleNode("Root").SelectNodes("UIGroup");
        if (xmlNodeList.Count <= 0)
            return;
        foreach (XmlElement xe in xmlNodeList)
        {
            string uiGroupName = null;
            string addressKey = null;
            int depth = 0;
            bool isNormalOpen = false;
            bool isSortGroup = false;
            foreach (XmlAttribute item in xe.Attributes)
            {
                switch (item.Name)
                {
                    case "uiGroupName":
                        uiGroupName = item.Value;
                        break;
                    case "uiGroupAddressKey":
                        addressKey = item.Value;
                        break;
                    case "depth":
                        // A missing or non-numeric depth becomes 0.
                        depth = int.TryParse(item.Value, out int result) ? result : 0;
                        break;
                    case "isNormalOpen":
                        // Only "true", in any letter case, sets a flag; "1", "yes" or a missing
                        // attribute leave it false.
                        isNormalOpen = item.Value.Equals("true", StringComparison.OrdinalIgnoreCase);
                        break;
                    case "isSortGroup":
                        isSortGroup = item.Value.Equals("true", StringComparison.OrdinalIgnoreCase);
                        break;
                }
            }
            //添加组
            var iuiGroup = Utility.Unity.NewT<DefaultUIGroup>(uiGroupName, Framework.UI.uiRoot.transform, true);//新建对象
            loadContent?.Invoke(uiGroupName, addressKey, depth, isNormalOpen, isSortGroup, iuiGroup);
        }
    }
}
