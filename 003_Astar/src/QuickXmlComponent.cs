/*
 * Creates an XML file holding only an empty Root element, named New Xml.xml, in the folder given
 * by path under the project's data folder.
 */
using System;
using System.Xml;
using System.IO;
using UnityEngine;

[DisallowMultipleComponent]
public sealed class QuickXmlComponent : UnityFrameworkComponent
{
    #region Variable Declaration

    [Serializable]
    public class XmlInfo
    {
        public string name;
        public Type type;
        public object o;
    }
    public string path;

    #endregion


    #region Methods
    internal void CreateNullXmlFile()
    {
        string name = string.IsNullOrEmpty(path)?null:path + "/";
        if (name.IsNullOrEmpty())
        {
            return;
        }

        string xmlName = "New Xml.xml";
        string pathStr = Application.dataPath+"/" +name+ xmlName;
        // The file name is fixed and an existing file is left untouched, so repeated calls create
        // it at most once.
        if (!File.Exists(pathStr))
        {
            System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
            var root = xmlDocument.CreateElement("Root");
            xmlDocument.AppendChild(root);
            xmlDocument.Save(pathStr);
            // A log entry is written only when a new file was saved.
            Debug.Log("新建xml文件成功");
        }
    }
    #endregion
}
