// Stand-in for the Unity engine, which these machines lack: objects and components, the frame
// loop that calls the scripts' messages by name, and plain sphere physics. It draws nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal bool dead;
    internal virtual bool Dead => dead;

    // A destroyed object compares equal to null, as in Unity.
    public static bool operator ==(Object a, Object b) => a is null || a.Dead ? b is null || b.Dead : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        var copy = Copy(original, copies);
        // A copied field that pointed at the original or one of its parts points at the copy.
        foreach (var c in copies.Values.OfType<Component>())
            for (var type = c.GetType(); type != typeof(Object); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.GetValue(c) is object value && copies.TryGetValue(value, out var mine)) f.SetValue(c, mine);
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        var made = copies.Values.OfType<GameObject>().ToList();
        Engine.objects.AddRange(made);
        Engine.Wake(made);
        return copy;
    }

    static GameObject Copy(GameObject original, Dictionary<object, object> copies)
    {
        var copy = (GameObject)original.MemberwiseClone();
        copies[original] = copy;
        copy.components = original.components.Select(c => (Component)c.MemberwiseClone()).ToList();
        for (int i = 0; i < copy.components.Count; i++) copies[original.components[i]] = copy.components[i];
        copy.transform = (Transform)copies[original.transform];
        copy.transform.children = original.transform.children.Select(t => Copy(t.gameObject, copies).transform).ToList();
        return copy;
    }

    // Removes the object and its children at the end of the frame, or t seconds on.
    public static void Destroy(GameObject obj, float t = 0) => obj.dieAt = Math.Min(obj.dieAt, Time.time + t);
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public Transform transform;
    public bool activeSelf { get; private set; } = true;
    internal List<Component> components = new();
    internal float dieAt = float.PositiveInfinity;

    // A prefab stays out of the scene: it is not updated or found, only copied.
    public GameObject(bool prefab = false)
    {
        transform = AddComponent<Transform>();
        if (!prefab) Engine.objects.Add(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    public T GetComponent<T>()
    {
        foreach (var c in components) if (c is T found) return found;
        return default;
    }
    public void SetActive(bool value) => activeSelf = value;
    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.activeSelf && o.tag == tag).ToArray();
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    internal override bool Dead => gameObject.dead;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
    internal bool awoken, started;

    internal void Call(string message, params object[] args)
    {
        try { GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args); }
        // As in Unity, a script's exception is logged and the frame goes on.
        catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
    }
}

public class Transform : Component
{
    internal Transform parent;
    internal List<Transform> children = new();
    Vector3 local;
    public Quaternion rotation = Quaternion.identity;
    public Vector3 localScale = new(1, 1, 1);

    public Vector3 position
    {
        get => parent is null ? local : parent.position + local;
        set => local = parent is null ? value : value - parent.position;
    }

    public Vector3 up
    {
        get => rotation * new Vector3(0, 1, 0);
        set => rotation = Quaternion.UpTo(value);
    }

    public void SetParent(Transform p)
    {
        var at = position;
        parent = p;
        p.children.Add(this);
        position = at;
    }

    // Moves in the object's own space, its rotation applied.
    public void Translate(Vector3 translation) => position += rotation * translation;
}

// The host's side: the scene builders, loading, and one call a frame.
public static class Engine
{
    public static readonly Dictionary<string, Action> scenes = new();
    public static string scene;
    internal static string pending;
    internal static List<GameObject> objects = new();
    static HashSet<(Collider, Collider)> pairs = new();

    // Replaces the whole scene with a fresh one from the builder registered under name.
    public static void Load(string name)
    {
        foreach (var o in objects) o.dead = true;
        objects.Clear();
        pairs.Clear();
        scene = name;
        scenes[name]();
        Wake(objects);
    }

    static List<MonoBehaviour> Behaviours(IEnumerable<GameObject> of)
    {
        var all = new List<MonoBehaviour>();
        foreach (var o in of.ToList()) foreach (var c in o.components) if (c is MonoBehaviour b) all.Add(b);
        return all;
    }

    internal static void Wake(IEnumerable<GameObject> of)
    {
        foreach (var b in Behaviours(of).Where(b => !b.awoken)) { b.awoken = true; b.Call("Awake"); }
    }

    public static void Frame(float seconds)
    {
        Time.deltaTime = seconds;
        Time.time += seconds;
        foreach (var b in Behaviours(objects).Where(b => !b.started && b.gameObject.activeSelf)) { b.started = true; b.Call("Start"); }
        Physics(seconds);
        foreach (var b in Behaviours(objects).Where(b => b.started && b.gameObject.activeSelf)) b.Call("Update");
        Input.last = new HashSet<KeyCode>(Input.keys);
        foreach (var o in objects.Where(o => o.dieAt <= Time.time).ToList()) Remove(o);
        objects.RemoveAll(o => o.dead);
        if (pending != null) { Load(pending); pending = null; }
    }

    static void Remove(GameObject o)
    {
        o.dead = true;
        o.transform.children.ForEach(c => Remove(c.gameObject));
    }

    static void Send(GameObject to, string message, object arg) => Behaviours(new[] { to }).ForEach(b => b.Call(message, arg));

    static Collision Hit(Vector3 point) => new() { contacts = new[] { new ContactPoint { point = point } } };

    static void Physics(float seconds)
    {
        var active = objects.Where(o => o.activeSelf).ToList();
        // A body that may move falls under gravity and stops on the ground, at y = 0.
        foreach (var body in active.Select(o => o.GetComponent<Rigidbody>()).Where(r => r != null && r.constraints != RigidbodyConstraints.FreezeAll))
        {
            var t = body.transform;
            bool above = t.position.y > 0;
            body.velocity.y -= 9.81f * seconds;
            t.position += body.velocity * seconds;
            if (t.position.y > 0) continue;
            t.position = new Vector3(t.position.x, 0, t.position.z);
            body.velocity = new Vector3(0, 0, 0);
            if (above) Send(body.gameObject, "OnCollisionEnter", Hit(t.position));
        }
        // Spheres: a pair that starts to overlap gets one message, a trigger pair that ends gets another.
        var colliders = active.Select(o => o.GetComponent<Collider>()).Where(c => c is not null).ToList();
        var at = colliders.Select(c => c.transform.position).ToList();
        var now = new HashSet<(Collider, Collider)>();
        for (int i = 0; i < colliders.Count; i++)
            for (int j = i + 1; j < colliders.Count; j++)
            {
                Collider a = colliders[i], b = colliders[j];
                Vector3 pa = at[i], pb = at[j];
                if ((pa - pb).magnitude >= a.radius + b.radius) continue;
                now.Add((a, b));
                if (pairs.Contains((a, b))) continue;
                if (a.isTrigger || b.isTrigger) { Send(a.gameObject, "OnTriggerEnter", b); Send(b.gameObject, "OnTriggerEnter", a); }
                else { Send(a.gameObject, "OnCollisionEnter", Hit((pa + pb) / 2)); Send(b.gameObject, "OnCollisionEnter", Hit((pa + pb) / 2)); }
            }
        foreach (var (a, b) in pairs.Except(now).Where(p => (p.Item1.isTrigger || p.Item2.isTrigger) && !p.Item1.Dead && !p.Item2.Dead))
        {
            Send(a.gameObject, "OnTriggerExit", b);
            Send(b.gameObject, "OnTriggerExit", a);
        }
        pairs = now;
    }
}
