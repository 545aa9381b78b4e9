// Stand-in for the Unity engine (not Unity's code): objects, components, activation and the behaviours' lifecycle.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name { get; set; }

    /// <summary>
    /// This stub copies only the public fields of each component, by reference, and does not clone
    /// child objects or add "(Clone)" to the name, unlike Unity.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Transform parent = null)
    {
        GameObject go = new GameObject(original.name);
        go.tag = original.tag;
        go.layer = original.layer;
        go.activeSelf = original.activeSelf;
        go.transform.parent = parent;
        go.transform.position = original.transform.position;
        foreach (Component c in original.components)
        {
            Component copy = go.Add((Component)System.Activator.CreateInstance(c.GetType()));
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                f.SetValue(copy, f.GetValue(c));
            }
        }
        go.Wake();
        return go;
    }
}

public class GameObject : Object
{
    internal List<Component> components = new List<Component>();
    public Transform transform { get; private set; }
    public string tag = "Untagged";
    public int layer;
    public bool activeSelf { get; internal set; } = true;

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        Engine.objects.Add(this);
    }

    public bool activeInHierarchy
    {
        get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
    }

    /// <summary>
    /// This stub sends no OnEnable or OnDisable messages, unlike Unity.
    /// </summary>
    public void SetActive(bool value)
    {
        if (activeSelf == value)
        {
            return;
        }
        activeSelf = value;
        if (value)
        {
            Wake();
            return;
        }
        Rigidbody2D body = GetComponent<Rigidbody2D>();
        if (body != null)
        {
            body.target = null;
        }
        Engine.coroutines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy);
    }

    // Awake once, and the animators' default state, each time the object becomes active
    internal void Wake()
    {
        if (!activeInHierarchy)
        {
            return;
        }
        foreach (Component c in components.ToArray())
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && !b.awoken)
            {
                b.awoken = true;
                b.Call("Awake");
            }
            Animator a = c as Animator;
            if (a != null && a.defaultState != null)
            {
                a.Play(a.defaultState);
            }
        }
        foreach (Transform child in transform.children.ToArray())
        {
            child.gameObject.Wake();
        }
    }

    internal Component Add(Component c)
    {
        c.gameObject = this;
        components.Add(c);
        return c;
    }

    public T AddComponent<T>() where T : Component, new()
    {
        return (T)Add(new T());
    }

    public T GetComponent<T>()
    {
        foreach (Component c in components)
        {
            if (c is T)
            {
                return (T)(object)c;
            }
        }
        return default(T);
    }

    public bool CompareTag(string tag)
    {
        return this.tag == tag;
    }

    public static GameObject[] FindGameObjectsWithTag(string tag)
    {
        // This stub returns an empty array for a tag that is not defined, unlike Unity, which
        // throws.
        return Engine.objects.FindAll(go => go.activeInHierarchy && go.tag == tag).ToArray();
    }

    /// <summary>
    /// This stub does nothing when no behaviour has the method, unlike Unity, which logs an error
    /// by default.
    /// </summary>
    public void SendMessage(string methodName)
    {
        foreach (Component c in components.ToArray())
        {
            (c as MonoBehaviour)?.Call(methodName);
        }
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform { get { return gameObject.transform; } }
    public string tag { get { return gameObject.tag; } }

    public T GetComponent<T>()
    {
        return gameObject.GetComponent<T>();
    }

    public bool CompareTag(string tag)
    {
        return gameObject.CompareTag(tag);
    }
}

public class Behaviour : Component
{
}

public class MonoBehaviour : Behaviour
{
    static Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();
    internal bool awoken;
    internal bool started;

    // the game's messages are private methods, found by name as Unity does
    internal MethodInfo Method(string name)
    {
        MethodInfo m;
        if (!methods.TryGetValue((GetType(), name), out m))
        {
            m = GetType().GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            methods[(GetType(), name)] = m;
        }
        return m;
    }

    internal object Call(string name, params object[] args)
    {
        MethodInfo m = Method(name);
        return m == null ? null : m.Invoke(this, m.GetParameters().Length == 0 ? null : args);
    }

    public void StartCoroutine(string methodName, object value = null)
    {
        Coroutine c = new Coroutine { owner = this, name = methodName, routine = (IEnumerator)Call(methodName, value) };
        Engine.coroutines.Add(c);
        c.Next();
    }

    public void StopCoroutine(string methodName)
    {
        Engine.coroutines.RemoveAll(c => c.owner == this && c.name == methodName);
    }

    public void StopAllCoroutines()
    {
        Engine.coroutines.RemoveAll(c => c.owner == this);
    }
}

public class Transform : Component
{
    internal List<Transform> children = new List<Transform>();
    Transform parentTransform;
    /// <summary>
    /// This stub keeps one world position, so moving a parent does not move its children, unlike
    /// Unity.
    /// </summary>
    public Vector3 position;
    public Quaternion rotation;

    public Transform parent
    {
        get { return parentTransform; }
        set
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }
    }

    public Transform Find(string name)
    {
        return children.Find(t => t.gameObject.name == name);
    }
}
