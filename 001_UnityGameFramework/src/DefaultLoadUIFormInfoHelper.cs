/*
 * Reads UI form definitions from the Root/UIGroup/UIForm XML layout in a TextAsset and reports
 * each form with its name, address key, group and depth. Each UIGroup supplies a default group
 * name for its forms. A per-group counter supplies a positional depth for forms whose depth text
 * cannot be parsed. There is one callback per UIForm, in document order.
 */
using System;
using System.IO;
using System.Xml;
using UnityEngine;
using UnityGameFramework.Runtime;

public class DefaultLoadUIFormInfoHelper : ILoadUIFormInfoHelper
{
    public void LoadUIFormInfo(object o, Action<string, string,string, int> uIFormInfoCallback)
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
        xmlNodeList = xml.SelectSingleNode("Root").SelectNodes("UIGroup");
        if (xmlNodeList.Count <= 0)
            return;

        foreach (XmlElement xe in xmlNodeList)
        {
            string groupName = xe.GetAttribute("uiGroupName");

            XmlNodeList nodeList = xe.SelectNodes("UIForm");
            if(nodeList.Count>0)
            {
                // Counts the forms already read in the current group, so it equals the zero-based
                // position of the form being read; it restarts at 0 for every UIGroup.
                int selfDepth = 0;
                foreach (XmlElement xes in nodeList)
                {
                    string uiFormName = null;
                    string uiFormAddressKey = null;
                    // The parent group name is used when the attribute is missing or empty.
                    string uiGroupName = groupName;
                    int depth = 0;
                    foreach (XmlAttribute item in xes.Attributes)
                    {
                        switch (item.Name)
                        {
                            case "uiFormName":
                                uiFormName = item.Value;
                                break;
                            case "uiFormAddressKey":
                                uiFormAddressKey = item.Value;
                                break;
                            case "uiGroupName":
                                if (!item.Value.IsNullOrEmpty())
                                {
                                    uiGroupName = item.Value;
                                }
                                else
                                {
                                    uiGroupName = groupName;
                                }
                                break;
                            case "depth":
                                if (int.TryParse(item.Value, out int result))
                                {
                                    depth = result;
                                }
                                else
                                {
                                    // -1 marks an unparsable depth; a literal depth="-1" also
                                    // parses to -1 and is treated the same way.
                                    depth = -1;
                                }
                                break;
                        }

                    }
                    // Trace for one group with depth="10", then no depth attribute, then depth="":
                    // the calls get 10, 0 and 2, because a missing attribute keeps 0 while the
                    // empty text falls back to the form's position.
                    if (depth == -1)
                    {
                        uIFormInfoCallback?.Invoke(uiFormName, uiFormAddressKey, uiGroupName, selfDepth++);
                    }
                    else
                    {
                        uIFormInfoCallback?.Invoke(uiFormName, uiFormAddressKey, uiGroupName, depth);
                        selfDepth++;
                    }

                }
            }
        }
    }
}
