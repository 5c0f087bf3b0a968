/*
 * During GameObject-to-entity conversion, this attaches a DCEntity and lets every AuthoringBase in
 * the hierarchy add its data to the entity. It then serializes the entity through DCEntityAgent
 * and writes the text as a UTF-8 JSON file at ExportPath + JsonName, under the project's data
 * folder.
 */
using System.IO;
using System.Text;
using Unity.Entities;
using UnityEngine;

[RequireComponent(typeof(LabelComponent))]
[RequireComponent(typeof(EntityComponent))]
[RequireComponent(typeof(ConvertToEntity))]
public class AgentConvertToEntityDataFile : MonoBehaviour, IConvertGameObjectToEntity
{
    // agents序列化路径
    public string exportPath;

    // 序列化文件名称
    public string jsonName;

    /// <summary>
    /// agent data file export full path
    /// </summary>
    public string ExportPath
    {
        // For example, with exportPath "Agents" this gives Application.dataPath + "/Agents/", so
        // the folder must already exist for the write below to succeed.
        get { return Application.dataPath + "/" + exportPath + "/"; }
    }

    public string JsonName
    {
        get { return jsonName + ".json"; }
    }

    public void Convert(Entity entity, EntityManager dstManager, GameObjectConversionSystem conversionSystem)
    {
        // The DCEntity goes on before the authoring components so that components added later
        // through the AddComponentObject extension can reach it with entity.DCEntity().
        entity.AddComponentObject(new DCEntity());

        AuthoringBase[] serializComponents = GetComponentsInChildren<AuthoringBase>();
        foreach (var com in serializComponents)
        {
            com.AddToEntity(entity);
        }

        var agent = new DCEntityAgent().GetSerializableData(entity);

        // FileMode.OpenOrCreate does not truncate. Without emptying the old file first, a shorter
        // new JSON would leave the old file's trailing bytes after it.
        if (File.Exists(ExportPath + JsonName))
        {
            File.WriteAllText(ExportPath + JsonName, string.Empty);
        }

        using (var writerStream = new FileStream(ExportPath + JsonName, FileMode.OpenOrCreate, FileAccess.Write))
        {
            using (var wr = new StreamWriter(writerStream, encoding: Encoding.UTF8))
            {
                wr.Write(agent);
            }
        }
    }
}
