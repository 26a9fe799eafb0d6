// Stand-in for the Unity engine: objects, components, the transform hierarchy and the player loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    private string m_Name = "";

    public virtual string name { get => m_Name; set => m_Name = value; }

    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

    public static T[] FindObjectsOfType<T>() => PlayerLoop.AllObjects(true).SelectMany(go => go.components.OfType<T>()).ToArray();

    /// <summary>
    /// This stub only checks for null. Unity also returns false once an object has been destroyed.
    /// </summary>
    public static implicit operator bool(Object o) => o is not null;

    public override string ToString() => name;
}

public class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();

    public GameObject() : this("New Game Object") { }

    public GameObject(string name, params Type[] components)
    {
        this.name = name;
        transform = new Transform();
        transform.gameObject = this;
        this.components.Add(transform);
        PlayerLoop.roots.Add(transform);
        foreach (Type t in components)
        {
            AddComponent(t);
        }
    }

    public bool activeSelf { get; private set; } = true;

    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public GameObject gameObject => this;

    public Transform transform { get; }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type t)
    {
        Component c = (Component)Activator.CreateInstance(t, true);
        c.gameObject = this;
        components.Add(c);
        if (activeInHierarchy)
        {
            PlayerLoop.Wake(c);
        }
        return c;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

    public T[] GetComponentsInChildren<T>() =>
        activeInHierarchy ? PlayerLoop.Subtree(this, true).SelectMany(go => go.components.OfType<T>()).ToArray() : new T[0];

    public void SetActive(bool value)
    {
        if (activeSelf == value)
        {
            return;
        }
        bool was = activeInHierarchy;
        activeSelf = value;
        PlayerLoop.HierarchyChanged(this, was);
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }

    public Transform transform => gameObject.transform;

    public override string name { get => gameObject.name; set => gameObject.name = value; }

    internal bool awoken;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

    public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
}

public class Behaviour : Component
{
    private bool m_Enabled = true;
    internal bool enableSent;
    internal bool started;

    public bool enabled
    {
        get => m_Enabled;
        set
        {
            m_Enabled = value;
            if (gameObject != null && awoken && gameObject.activeInHierarchy)
            {
                PlayerLoop.SendEnableOrDisable(this, value);
            }
        }
    }
}

public class MonoBehaviour : Behaviour
{
    public void Invoke(string methodName, float time)
    {
        if (PlayerLoop.FindMessage(GetType(), methodName) == null)
        {
            Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
            return;
        }
        PlayerLoop.invokes.Add(new PlayerLoop.PendingInvoke(this, methodName, Time.time + time, PlayerLoop.invokeCounter++));
    }
}

public class Transform : Component
{
    private Transform m_Parent;
    internal readonly List<Transform> children = new List<Transform>();

    public Vector3 localPosition { get; set; }

    public Vector3 localScale { get; set; } = Vector3.one;

    public Vector3 position
    {
        // The world position here is only the sum of the parents' positions. Unity also applies
        // each parent's rotation and scale.
        get => m_Parent == null ? localPosition : m_Parent.position + localPosition;
        set => localPosition = m_Parent == null ? value : value - m_Parent.position;
    }

    public Transform parent => m_Parent;

    public int childCount => children.Count;

    public Transform GetChild(int index) => children[index];

    public void SetParent(Transform parent)
    {
        Vector3 world = position;
        bool was = gameObject.activeInHierarchy;
        (m_Parent?.children ?? PlayerLoop.roots).Remove(this);
        m_Parent = parent;
        (parent?.children ?? PlayerLoop.roots).Add(this);
        position = world;
        PlayerLoop.HierarchyChanged(gameObject, was);
    }
}

// The engine's frame driver; Application.RunFrame is its public entry.
internal static class PlayerLoop
{
    internal record PendingInvoke(MonoBehaviour target, string method, float due, long order);

    internal static readonly List<Transform> roots = new List<Transform>();
    internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
    internal static long invokeCounter;
    private static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();

    // go, then its descendants depth-first in parenting order; activeOnly skips inactive objects below go.
    internal static List<GameObject> Subtree(GameObject go, bool activeOnly, List<GameObject> list = null)
    {
        list ??= new List<GameObject>();
        list.Add(go);
        foreach (Transform child in go.transform.children.Where(c => !activeOnly || c.gameObject.activeSelf))
        {
            Subtree(child.gameObject, activeOnly, list);
        }
        return list;
    }

    internal static List<GameObject> AllObjects(bool activeOnly) =>
        roots.Where(r => !activeOnly || r.gameObject.activeSelf).SelectMany(r => Subtree(r.gameObject, activeOnly)).ToList();

    internal static MethodInfo FindMessage(Type type, string name)
    {
        if (!s_Messages.TryGetValue((type, name), out MethodInfo method))
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && method == null; t = t.BaseType)
            {
                method = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
            }
            s_Messages[(type, name)] = method;
        }
        return method;
    }

    internal static void Send(Component c, string message) =>
        FindMessage(c.GetType(), message)?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);

    internal static void Wake(Component c)
    {
        if (!c.awoken)
        {
            c.awoken = true;
            Send(c, "Awake");
        }
        if (c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy)
        {
            SendEnableOrDisable(b, true);
        }
    }

    // Sends OnEnable or OnDisable unless that state was already sent.
    internal static void SendEnableOrDisable(Behaviour b, bool enable)
    {
        if (b.enableSent != enable)
        {
            b.enableSent = enable;
            Send(b, enable ? "OnEnable" : "OnDisable");
        }
    }

    // Sends Awake/OnEnable or OnDisable after go's activeInHierarchy may have changed from `was`.
    internal static void HierarchyChanged(GameObject go, bool was)
    {
        bool now = go.activeInHierarchy;
        if (was == now)
        {
            return;
        }
        foreach (GameObject obj in Subtree(go, true))
        {
            foreach (Component c in obj.components.ToArray())
            {
                if (now && obj.activeInHierarchy)
                {
                    Wake(c);
                }
                else if (!now && c is Behaviour b)
                {
                    SendEnableOrDisable(b, false);
                }
            }
        }
    }

    internal static void RunFrame()
    {
        List<Behaviour> all = AllObjects(false).SelectMany(go => go.components.OfType<Behaviour>()).ToList();
        foreach (Behaviour b in all)
        {
            if (!b.started && b.awoken && b.enabled && b.gameObject.activeInHierarchy)
            {
                b.started = true;
                Send(b, "Start");
            }
        }
        foreach (Behaviour b in all)
        {
            if (b.started && b.enabled && b.gameObject.activeInHierarchy)
            {
                Send(b, "Update");
            }
        }
        List<PendingInvoke> due = invokes.Where(p => Time.time >= p.due).OrderBy(p => p.due).ThenBy(p => p.order).ToList();
        invokes.RemoveAll(due.Contains);
        foreach (PendingInvoke p in due)
        {
            if (p.target.gameObject.activeInHierarchy)
            {
                Send(p.target, p.method);
            }
        }
    }
}
