/*
 * Builds a default instance of the type named by convertObjectName and writes it as indented JSON,
 * UTF-8 encoded, to jsonName.json inside exportPath under the project's data folder.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

public class QuickJsonComponent : MonoBehaviour
{
    #region Variable Declaration


    public string convertObjectName;
    public string exportPath;
    public string jsonName;

    public string ExportPath
    {
        // Built under Application.dataPath. FileStream does not create folders, so this directory
        // must already exist.
        get { return Application.dataPath +"/"+ exportPath+"/";}
    }

    public string JsonName
    {
        get { return jsonName +".json"; }
    }

    #endregion

    #region Methods

    public void Convert()
    {
        Type type = Type.GetType(convertObjectName, true);
        if (type==null)
        {
            throw new Exception("convertObjectName is invalid:"+convertObjectName);
        }
        
        // Needs a public parameterless constructor, and the result holds only default field
        // values.
        object obj = Activator.CreateInstance(type);
        string json = JsonUtility.ToJson(obj,true);

        // FileMode.Create overwrites any existing file with the same name.
        using (FileStream fileStream=new FileStream(ExportPath+JsonName,FileMode.Create,FileAccess.Write))
        {
            using (TextWriter textWriter=new StreamWriter(fileStream,Encoding.UTF8))
            {
                textWriter.Write(json);
            }
        }
    }
    #endregion


}
