using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps inactive copies of each prefab for reuse. Copies are scene objects, so a scene load
/// destroys them; destroyed copies are dropped before a pool is used.
/// </summary>
public static class ObjectPool
{
    private static Dictionary<GameObject, List<GameObject>> _pooled = new Dictionary<GameObject, List<GameObject>>();
    private static Dictionary<GameObject, GameObject> _spawned = new Dictionary<GameObject, GameObject>();

    private static List<GameObject> Pool(GameObject prefab)
    {
        List<GameObject> list;
        if (!_pooled.TryGetValue(prefab, out list))
        {
            list = new List<GameObject>();
            _pooled[prefab] = list;
        }
        list.RemoveAll(go => go == null);
        return list;
    }

    // Copied while the prefab is inactive, so the copy's Awake waits until it is spawned.
    private static GameObject MakeCopy(GameObject prefab)
    {
        bool active = prefab.activeSelf;
        prefab.SetActive(false);
        GameObject copy = Object.Instantiate(prefab);
        prefab.SetActive(active);
        return copy;
    }

    public static void CreatePool(GameObject prefab, int initialPoolSize)
    {
        List<GameObject> list = Pool(prefab);
        while (list.Count < initialPoolSize)
        {
            list.Add(MakeCopy(prefab));
        }
    }

    public static GameObject Spawn(this GameObject prefab, Vector3 position)
    {
        return Spawn(prefab, null, position);
    }

    public static GameObject Spawn(this GameObject prefab, Transform parent)
    {
        return Spawn(prefab, parent, Vector3.zero);
    }

    private static GameObject Spawn(GameObject prefab, Transform parent, Vector3 localPosition)
    {
        List<GameObject> list = Pool(prefab);
        GameObject go;
        if (list.Count > 0)
        {
            go = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
        }
        else
        {
            go = MakeCopy(prefab);
        }
        go.transform.parent = parent;
        go.transform.localPosition = localPosition;
        _spawned[go] = prefab;
        go.SetActive(true);
        return go;
    }

    public static T Spawn<T>(this T prefab, Vector3 position) where T : Component
    {
        return Spawn(prefab.gameObject, position).GetComponent<T>();
    }

    /// <summary>
    /// Deactivates a spawned copy and returns it to its pool. An object no pool made is destroyed;
    /// one already waiting is left as it is.
    /// </summary>
    public static void Recycle(this GameObject obj)
    {
        GameObject prefab;
        if (_spawned.TryGetValue(obj, out prefab))
        {
            _spawned.Remove(obj);
            obj.SetActive(false);
            obj.transform.parent = null;
            Pool(prefab).Add(obj);
        }
        else if (!IsPooled(obj))
        {
            Object.Destroy(obj);
        }
    }

    private static bool IsPooled(GameObject obj)
    {
        foreach (var list in _pooled.Values)
        {
            if (list.Contains(obj))
            {
                return true;
            }
        }
        return false;
    }

    public static int CountPooled(GameObject prefab)
    {
        return Pool(prefab).Count;
    }
}

public static class ObjectPoolExtensions
{
    public static void CreatePool(this GameObject prefab, int initialPoolSize)
    {
        ObjectPool.CreatePool(prefab, initialPoolSize);
    }
}
