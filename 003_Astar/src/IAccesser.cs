/*
 * Contract for saving and restoring data as strings, either for a given entity or without one,
 * exposing a priority and type details alongside.
 */
using System;
using Unity.Entities;

public interface IAccesser
{
    public int Priority { get; }

    public Type Type { get; }

    public string TypeName { get; }

    public string SaveData(Entity entity);

    public void ReadData(Entity entity, string data);

    public string SaveData();

    public void ReadData(string data);
}
