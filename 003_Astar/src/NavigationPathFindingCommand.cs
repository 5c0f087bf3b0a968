/*
 * An ECS system that is not created automatically and does nothing when updated.
 */
using Unity.Collections;
using Unity.Entities;
using Unity.Jobs;
using Unity.Mathematics;

[DisableAutoCreation]
public class NavigationPathFindingCommand : ComponentSystem
{
    protected override void OnUpdate() { }
}
