// Stands in for the Unity engine (UnityEngine), which can't be had here: the host's part (the scene, its
// frame loop, key presses, a reset between runs) and the services that the scripts call each frame.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace UnityEngine;

public static class Scene
{
    internal const float step = 1 / 60f;
    internal static List<GameObject> objects = new List<GameObject>();
    internal static List<GameObject> destroying = new List<GameObject>();
    internal static HashSet<string> keys = new HashSet<string>();
    internal static ConcurrentQueue<Action> network = new ConcurrentQueue<Action>();
    static List<(IEnumerator routine, double wakeAt)> coroutines = new List<(IEnumerator, double)>();
    static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
    static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
    static double time;

    public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

    public static void Reset()
    {
        objects.Clear();
        destroying.Clear();
        keys.Clear();
        coroutines.Clear();
        started.Clear();
        touching.Clear();
        network = new ConcurrentQueue<Action>();
        time = 0;
        Time.timeScale = 1;
        Cursor.visible = true;
        PlayerPrefs.Reload();
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Frame();
        }
    }

    public static void Frame(params string[] pressed)
    {
        keys.UnionWith(pressed);
        CarryOutDestroys();
        List<MonoBehaviour> behaviours = LiveComponents<MonoBehaviour>().ToList();
        foreach (MonoBehaviour behaviour in behaviours)
        {
            if (behaviour.enabled && behaviour.gameObject.activeInHierarchy && started.Add(behaviour))
            {
                Call(behaviour, "Start");
            }
        }
        behaviours.ForEach(b => Call(b, "FixedUpdate"));
        Triggers();
        behaviours.ForEach(b => Call(b, "Update"));
        foreach ((IEnumerator routine, double wakeAt) coroutine in coroutines.Where(c => time >= c.wakeAt).ToList())
        {
            coroutines.Remove(coroutine);
            Run(() => Resume(coroutine.routine));
        }
        while (network.TryDequeue(out Action handler))
        {
            Run(handler);
        }
        CarryOutDestroys();
        time += Time.deltaTime;
        keys.Clear();
    }

    internal static IEnumerable<GameObject> Live() => objects.Where(g => g.activeInHierarchy && !g.transform.root.gameObject.prefab);

    internal static IEnumerable<T> LiveComponents<T>() => Live().SelectMany(g => g.components.OfType<T>());

    internal static void Resume(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            coroutines.Add((routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }
    }

    static void Call(MonoBehaviour behaviour, string callback, params object[] args)
    {
        MethodInfo method = behaviour.GetType().GetMethod(callback, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (method != null && started.Contains(behaviour) && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
        {
            Run(() => method.Invoke(behaviour, args));
        }
    }

    static void Run(Action action)
    {
        try
        {
            action();
        }
        catch (Exception exception)
        {
            Console.WriteLine((exception as TargetInvocationException)?.InnerException ?? exception);
        }
    }

    /// <summary>
    /// Unity raises trigger events only for trigger colliders with a Rigidbody involved. This stub
    /// treats every collider as a sphere of its radius and reports each overlap between different
    /// roots.
    /// </summary>
    static void Triggers()
    {
        List<Collider> colliders = LiveComponents<Collider>().ToList();
        var overlapping = new HashSet<(Collider, Collider)>();
        for (int i = 0; i < colliders.Count; i++)
        {
            for (int j = i + 1; j < colliders.Count; j++)
            {
                Collider a = colliders[i], b = colliders[j];
                if (a.transform.root != b.transform.root && Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius)
                {
                    overlapping.Add((a, b));
                }
            }
        }
        foreach ((Collider a, Collider b) in overlapping.Except(touching))
        {
            Touch(a, b, "OnTriggerEnter");
        }
        foreach ((Collider a, Collider b) in touching.Except(overlapping))
        {
            Touch(a, b, "OnTriggerExit");
        }
        touching = overlapping;
    }

    static void Touch(Collider a, Collider b, string callback)
    {
        a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(behaviour => Call(behaviour, callback, b));
        b.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(behaviour => Call(behaviour, callback, a));
    }

    static void CarryOutDestroys()
    {
        foreach (GameObject destroyed in destroying)
        {
            destroyed.transform.parent = null;
            objects.RemoveAll(g => g.transform.root == destroyed.transform);
        }
        destroying.Clear();
    }
}

public static class Time
{
    public static float timeScale = 1;

    /// <summary>
    /// A fixed 1/60 second scaled by timeScale, whereas Unity's deltaTime follows each frame's real
    /// duration.
    /// </summary>
    public static float deltaTime => Scene.step * timeScale;
}

public enum KeyCode { LeftShift }

public static class Input
{
    public static bool GetKeyDown(string name) => Scene.keys.Contains(name);

    /// <summary>
    /// Keys last one frame, so GetKey is true only in the frame a key is pressed, unlike Unity,
    /// where it stays true while the key is held.
    /// </summary>
    public static bool GetKey(KeyCode key) => Scene.keys.Contains(Regex.Replace(key.ToString(), "(?<=.)(?=[A-Z])", " ").ToLower());
}

public static class Cursor
{
    public static bool visible = true;
}

public static class PlayerPrefs
{
    public static string path = "PlayerPrefs.json";
    static Dictionary<string, string> prefs;

    static Dictionary<string, string> Prefs => prefs ??= File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();

    public static void SetString(string key, string value) => Prefs[key] = value;

    public static string GetString(string key, string defaultValue) => Prefs.TryGetValue(key, out string value) ? value : defaultValue;

    public static void Save() => File.WriteAllText(path, JsonSerializer.Serialize(Prefs));

    internal static void Reload() => prefs = null;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public class Camera : Behaviour
{
    public float orthographicSize = 5;
    public Rect rect = new Rect(0, 0, 1, 1);
    public int cullingMask = -1;

    public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
}

public class MeshRenderer : Behaviour
{
}

/// <summary>
/// Unity's base Collider has no radius field; SphereCollider has one.
/// </summary>
public class Collider : Component
{
    public float radius = .5f;
}

public struct RaycastHit
{
}

public static class Physics
{
    /// <summary>
    /// Unity fills hitInfo with the hit; this stub leaves it empty.
    /// </summary>
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
    {
        hitInfo = new RaycastHit();
        System.Numerics.Vector3 along = System.Numerics.Vector3.Normalize(direction);
        foreach (Collider collider in Scene.LiveComponents<Collider>())
        {
            System.Numerics.Vector3 toCentre = collider.transform.position - origin;
            float closest = System.Numerics.Vector3.Dot(toCentre, along);
            float missSquared = toCentre.LengthSquared() - closest * closest;
            float entry = closest - MathF.Sqrt(collider.radius * collider.radius - missSquared);
            if (toCentre.Length() >= collider.radius && missSquared <= collider.radius * collider.radius && entry >= 0 && entry <= maxDistance)
            {
                return true;
            }
        }
        return false;
    }
}
