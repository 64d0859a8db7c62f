// Stands in for the Unity engine (UnityEngine), which can't be had here: its objects, components and
// transforms, with only the members that the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public virtual string name { get; set; }

    /// <summary>
    /// Unity's Object.ToString adds the type in brackets after the name; this stub gives only the
    /// name.
    /// </summary>
    public override string ToString() => name;

    /// <summary>
    /// Unity accepts any Object, appends "(Clone)" to the copy's name and copies only serialized
    /// fields. This stub casts to GameObject, keeps the name and copies every instance field,
    /// private ones included.
    /// </summary>
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
        var copies = new Dictionary<Object, Object>();
        GameObject copy = Copy((GameObject)original, null, copies);
        foreach (KeyValuePair<Object, Object> pair in copies)
        {
            if (pair.Key is Component component && !(component is Transform))
            {
                for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        field.SetValue(pair.Value, Remap(field.GetValue(component), copies));
                    }
                }
            }
        }
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return copy;
    }

    static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
    {
        GameObject copy = new GameObject(original.name) { tag = original.tag, active = original.active };
        copies[original] = copy;
        copies[original.transform] = copy.transform;
        copy.transform.parent = parent;
        copy.transform.localPosition = original.transform.localPosition;
        copy.transform.localRotation = original.transform.localRotation;
        foreach (Component component in original.components.Skip(1))
        {
            copies[component] = copy.Add((Component)Activator.CreateInstance(component.GetType()));
        }
        foreach (Transform child in original.transform)
        {
            Copy(child.gameObject, copy.transform, copies);
        }
        return copy;
    }

    static object Remap(object value, Dictionary<Object, Object> copies)
    {
        if (value is Array array)
        {
            array = (Array)array.Clone();
            for (int i = 0; i < array.Length; i++)
            {
                array.SetValue(Remap(array.GetValue(i), copies), i);
            }
            return array;
        }
        return value is Object original && copies.TryGetValue(original, out Object copy) ? copy : value;
    }

    /// <summary>
    /// Throws here for anything but a GameObject, whereas Unity can also destroy a single
    /// component.
    /// </summary>
    public static void Destroy(Object obj) => Scene.destroying.Add((GameObject)obj);

    public static Object[] FindObjectsOfType(Type type)
    {
        Component[] found = Scene.Live().Reverse().SelectMany(g => g.components.AsEnumerable().Reverse()).Where(type.IsInstanceOfType).ToArray();
        Array typed = Array.CreateInstance(type, found.Length);
        Array.Copy(found, typed, found.Length);
        return (Object[])typed;
    }

    public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));

    public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public Transform transform;
    internal bool active = true, prefab;
    internal List<Component> components = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Scene.objects.Add(this);
    }

    public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

    internal Component Add(Component component)
    {
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value) => active = value;

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

    /// <summary>
    /// Includes components on inactive children, which Unity's GetComponentsInChildren skips by
    /// default.
    /// </summary>
    public T[] GetComponentsInChildren<T>() => transform.Hierarchy().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();

    /// <summary>
    /// Matches the whole name only, whereas Unity also reads a name containing '/' as a path
    /// through the hierarchy.
    /// </summary>
    public static GameObject Find(string name) => Scene.Live().FirstOrDefault(g => g.name == name);

    public static GameObject FindWithTag(string tag) => Scene.Live().FirstOrDefault(g => g.tag == tag);
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }

    public Transform transform => gameObject.transform;

    public override string name { get => gameObject.name; set => gameObject.name = value; }

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    public void StartCoroutine(IEnumerator routine) => Scene.Resume(routine);
}

public class WaitForSeconds
{
    internal float seconds;

    public WaitForSeconds(float seconds)
    {
        this.seconds = seconds;
    }
}

public class Transform : Component, IEnumerable
{
    Transform parentTransform;
    List<Transform> children = new List<Transform>();
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
        set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
    }

    public Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
    }

    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

    public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

    public Vector3 forward => rotation * new Vector3(0, 0, 1);

    public Transform root => parent == null ? this : parent.root;

    public Transform parent
    {
        get => parentTransform;
        set
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
            position = worldPosition;
            rotation = worldRotation;
        }
    }

    public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);

    public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

    internal IEnumerable<Transform> Hierarchy() => children.SelectMany(c => c.Hierarchy()).Prepend(this);
}
