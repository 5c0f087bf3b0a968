using System.Collections.Generic;
using Unity.Entities;

// GraphTile 与  GraphTriangle 一一对应
/// <summary>
/// Declared as a class, so this is a managed component and can hold a List.
/// </summary>
public class NavigationGraph : IComponentData
{
    public List<GraphTile> graphTiles;
    
}
