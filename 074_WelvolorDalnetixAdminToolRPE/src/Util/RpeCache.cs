namespace Welvolor.Dalnetix.AdminTool.RPE.Util;

public static class RpeCache
{
    /// <summary>
    /// The dictionary is process-wide and unsynchronized, so concurrent calls are not coordinated.
    /// Keys are boxed Guids.
    /// </summary>
    private static Dictionary<object, object> Cache = new Dictionary<object, object>();

    /// <summary>
    /// Stores an RPE Data object in the Cache.
    /// <example>Car, Person, Message, Dog, ect...</example>
    /// </summary>
    public static void Store(object pObj)
    {
        // When the object has no SynchronizationIdAttribute, id is null and the Dictionary calls
        // throw an ArgumentNullException.
        object id = RpeUtil.GetObjectId(pObj, false);
        if (Cache.ContainsKey(id))
        {
            // Storing an object again replaces the earlier entry for the same id.
            Cache[id] = pObj;
        }
        else
        {
            Cache.Add(id, pObj);
        }
    }

    /// <summary>
    /// Load an object from the Cache.
    /// </summary>
    /// <param name="pId"></param>
    /// <returns></returns>
    public static object Load(object pId)
    {
        if (ContainsId(pId))
        {
            return Cache[pId];
        }
        return null;
    }

    /// <summary>
    /// Check if the cache contains this Id.
    /// </summary>
    /// <returns></returns>
    public static bool ContainsId(object pId)
    {
        return Cache.ContainsKey(pId);
    }

    /// <summary>
    /// Check if the Cache contains this item as a value.
    /// </summary>
    /// <param name="pObj"></param>
    /// <returns></returns>
    public static bool ContainsObject(object pObj)
    {
        object id = RpeUtil.GetObjectId(pObj, false);
        return Cache.ContainsKey(id);
    }

    /// <summary>
    /// Invalidate a specific ID from the cache
    /// </summary>
    /// <param name="pId"></param>
    public static void InvalidateForId(object pId)
    {
        Cache.Remove(pId);
    }

    /// <summary>
    /// Invalidate the object from the cache.
    /// </summary>
    /// <param name="pObj"></param>
    public static void InvalidateForObject(object pObj)
    {
        object id = RpeUtil.GetObjectId(pObj, false);
        Cache.Remove(id);
    }
}
