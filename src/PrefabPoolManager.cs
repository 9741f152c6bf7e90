/*
 * Keeps pools of inactive effect objects, keyed by resource path plus name. Init must run before
 * spawning, because new and returned objects are parented under its root. SpawnObject pops the
 * last waiting object and refills an empty pool from Resources first. DespawnObject deactivates an
 * object and files it back under its own name, so that name must still match the prefab name set
 * at spawn.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池: reuses effect objects loaded from Resources/Pool/&lt;type&gt;/&lt;name&gt;.
/// </summary>
public class PrefabPoolManager : TSingleton<PrefabPoolManager>
{
    private GameObject root;
    private Dictionary<string, List<GameObject>> pools = new Dictionary<string, List<GameObject>>();

    private PrefabPoolManager() { }

    public void Init()
    {
        if (root != null)
        {
            return;
        }
        // Inactive objects wait under this root.
        root = new GameObject("PrefabPool");
        Object.DontDestroyOnLoad(root);
        pools.Clear();
    }

    /// <summary>
    /// EFFECT maps to "Pool/Effect/" and any other type to "Pool/". The result is both the
    /// Resources path prefix and the first part of the pool key.
    /// </summary>
    private static string GetPath(PREFAB_TYPE type)
    {
        switch (type)
        {
            case PREFAB_TYPE.EFFECT:
                return "Pool/Effect/";
        }
        return "Pool/";
    }

    private List<GameObject> GetPool(string name, PREFAB_TYPE type)
    {
        string key = GetPath(type) + name;
        List<GameObject> pool;
        if (!pools.TryGetValue(key, out pool))
        {
            pool = new List<GameObject>();
            pools.Add(key, pool);
        }
        return pool;
    }

    /// <summary>
    /// Hands out an active object; when none waits, count new ones are made first.
    /// </summary>
    public GameObject SpawnObject(string name, PREFAB_TYPE type, int count)
    {
        List<GameObject> pool = GetPool(name, type);
        // Unity objects destroyed elsewhere compare equal to null, so they are dropped before the
        // pool is counted.
        pool.RemoveAll(go => go == null);
        if (pool.Count == 0)
        {
            GameObject prefab = Resources.Load<GameObject>(GetPath(type) + name);
            // A count of 0 or less still makes one object. For example, count 3 on an empty pool
            // makes three, hands one out and leaves two waiting.
            for (int i = 0; i < Mathf.Max(1, count); i++)
            {
                GameObject go = Object.Instantiate(prefab, root.transform);
                go.name = name;
                go.SetActive(false);
                pool.Add(go);
            }
        }
        GameObject obj = pool[pool.Count - 1];
        pool.RemoveAt(pool.Count - 1);
        obj.SetActive(true);
        return obj;
    }

    public void DespawnObject(GameObject obj, PREFAB_TYPE type)
    {
        if (obj == null)
        {
            return;
        }
        // The object is deactivated and reparented before it is listed, so a waiting object is
        // never active.
        obj.SetActive(false);
        obj.transform.SetParent(root.transform);
        GetPool(obj.name, type).Add(obj);
    }
}
