/*
 * Returns an entity's DCEntity object, or null when the lookup throws, for example because none is
 * attached.
 */
using Unity.Entities;

public static class EntityCommandExtension
{
    public static DCEntity DCEntity(this Entity entity)
    {
        try
        {
            return entity.GetComponentObject<DCEntity>();
        }
        catch
        {
            return null;
        }
    }
}
