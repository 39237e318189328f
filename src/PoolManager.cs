using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps reusable copies of every pooled type (sounds, shots, effects, meteors...). Spawn hands out
/// an idle copy of exactly the type asked for, DeSpawn takes it back.
/// </summary>
public class PoolManager : Singleton<PoolManager>
{
    public PoolObject[] prefabs;                    //one prefab per pooled type

    private List<PoolObject> pool = new List<PoolObject>();     //every copy made, spawned or idle

    void Awake()
    {
        //make the preloads up front, so the first shots and sounds dont have to instantiate
        foreach (PoolObject prefab in prefabs)
        {
            for (int i = 0; i < prefab.nPreloads; i++)
            {
                Add(prefab).gameObject.SetActive(false);
            }
        }
    }

    public T Spawn<T>() where T : PoolObject
    {
        // Only exact types match, so asking for a PoolObject subclass never hands out a copy of
        // one of its own subclasses. An inactive copy is an idle one.
        foreach (PoolObject obj in pool)
        {
            if (obj != null && obj.GetType() == typeof(T) && !obj.gameObject.activeSelf)
            {
                obj.gameObject.SetActive(true);
                return (T)obj;
            }
        }

        //none idle, make one more from T's prefab
        foreach (PoolObject prefab in prefabs)
        {
            if (prefab.GetType() == typeof(T))
            {
                T obj = (T)Add(prefab);
                obj.gameObject.SetActive(true);
                return obj;
            }
        }

        Debug.LogError("PoolManager has no prefab for " + typeof(T).Name);
        return null;
    }

    public void DeSpawn(PoolObject obj)
    {
        // Back under the pool, so a copy parented to a level object is not lost with the level.
        obj.gameObject.SetActive(false);
        obj.transform.SetParent(transform);
    }

    public void DeSpawnAll()
    {
        // Destroyed entries (parented under a level that was unloaded) are skipped.
        foreach (PoolObject obj in pool)
        {
            if (obj != null && obj.gameObject.activeSelf)
            {
                DeSpawn(obj);
            }
        }
    }

    PoolObject Add(PoolObject prefab)
    {
        PoolObject obj = Instantiate(prefab);
        obj.transform.SetParent(transform);
        pool.Add(obj);
        return obj;
    }
}
