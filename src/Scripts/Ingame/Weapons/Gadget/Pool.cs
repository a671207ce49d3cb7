/*
 * Keeps one stack of inactive instances per prefab, created the first time that prefab is used.
 * getGameObject pops the most recently returned copy, discards entries Unity reports as destroyed,
 * and instantiates a new copy when none are left. putBackInPool deactivates the object and pushes
 * it unless it is already there. Callers must pass the same prefab to both calls, because the
 * prefab is the dictionary key.
 */
using System.Collections.Generic;
using UnityEngine;

// Inactive copies of a prefab kept for reuse. Copies destroyed meanwhile (scene change, destroyed parent) are dropped.
public static class Pool
{
    static Dictionary<Object, List<GameObject>> pools = new Dictionary<Object, List<GameObject>>();

    static List<GameObject> GetList(Object prefab)
    {
        List<GameObject> list;
        if (!pools.TryGetValue(prefab, out list)) {
            list = new List<GameObject>();
            pools.Add(prefab, list);
        }
        return list;
    }

    public static void initPool(Object prefab, int count)
    {
        List<GameObject> list = GetList(prefab);
        for (int i = 0; i < count; i++) {
            // The as cast gives null for a prefab that is not a GameObject, and SetActive then
            // throws.
            GameObject go = Object.Instantiate(prefab) as GameObject;
            go.SetActive(false);
            list.Add(go);
        }
    }

    public static GameObject getGameObject(Object prefab)
    {
        List<GameObject> list = GetList(prefab);
        GameObject go = null;
        while (go == null && list.Count > 0) {
            go = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
        }
        if (go == null) {
            go = Object.Instantiate(prefab) as GameObject;
        }
        go.SetActive(true);
        return go;
    }

    public static void putBackInPool(Object prefab, GameObject go)
    {
        if (go == null) {
            return;
        }
        go.SetActive(false);
        List<GameObject> list = GetList(prefab);
        if (!list.Contains(go)) {
            list.Add(go);
        }
    }
}
