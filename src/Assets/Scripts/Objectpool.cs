/*
 * Recycles GameObjects per ObjectType so that enemies, walls, props and effects are reused instead
 * of created each time. Get takes the most recently returned object of that type, or instantiates
 * the matching prefab under the pool's transform, then activates it and places it at the given
 * position. Add deactivates an object and stores it for later reuse. Instance is set in Awake, so
 * callers depend on it having run.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Objectpool : MonoBehaviour
{
    public static Objectpool Instance;
    public List<Type> types = new List<Type>();
    private Dictionary<ObjectType, List<GameObject>> dic = new Dictionary<ObjectType, List<GameObject>>();

    private void Awake()
    {
        Instance = this;
    }
    GameObject GetPreByType(ObjectType type)
    {
        // The first entry with a matching type wins, and null is returned when none matches.
        foreach (Type t in types)
        {
            if (t.type == type)
            {
                return t.prefab;
            }
        }
        return null;
    }

    public GameObject Get(ObjectType type, Vector2 pos)
    {
        GameObject go = null;
        if (!dic.ContainsKey(type))
        {
            dic.Add(type, new List<GameObject>());
        }
        if (dic[type].Count > 0)
        {
            // Takes from the end of the list, so reuse is last-in first-out and nothing shifts.
            int n = dic[type].Count - 1;
            go = dic[type][n];
            dic[type].RemoveAt(n);
        }
        else
        {
            GameObject theGo = GetPreByType(type);
            if (theGo != null)
            {
                go = GameObject.Instantiate(theGo, transform);
            }
        }
        go.SetActive(true);
        go.transform.position = pos;
        go.transform.rotation = Quaternion.identity;
        return go;
    }
    public void Add(ObjectType type, GameObject go)
    {
        // An object is stored only after a Get has created the list for its type, and the Contains
        // check keeps repeated calls from storing it twice; in every case it is deactivated.
        if (dic.ContainsKey(type) && !dic[type].Contains(go))
        {
            dic[type].Add(go);
        }
        go.SetActive(false);
    }
}
