// A stand-in for the Unity engine, not Unity: only what the game's scripts call, plus the frame loop that runs them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public enum KeyCode
{
    None, Space, LeftArrow, RightArrow, UpArrow, DownArrow, LeftShift, Z
}

public struct Vector2
{
    public float x;
    public float y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public static Vector2 left => new Vector2(-1, 0);
    public static Vector2 operator *(Vector2 v, float d) => new Vector2(v.x * d, v.y * d);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public struct Vector3
{
    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
}

public struct Quaternion
{
    public static Quaternion identity => default;
}

public class RangeAttribute : Attribute
{
    public RangeAttribute(float min, float max)
    {
    }
}

public class HideInInspectorAttribute : Attribute
{
}

public static class Time
{
    public static float deltaTime;
    public static float timeScale = 1;
}

public static class Random
{
    static readonly System.Random random = new System.Random(1);

    /// <summary>
    /// The fixed seed of 1 gives the same numbers on every run; Unity seeds its Random differently
    /// each run.
    /// </summary>
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
}

public static class Input
{
    public static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
    public static HashSet<KeyCode> held = new HashSet<KeyCode>();

    public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
    public static bool GetKey(KeyCode key) => held.Contains(key);

    public static float GetAxisRaw(string axis) => axis == "Horizontal"
        ? Axis(KeyCode.RightArrow, KeyCode.LeftArrow)
        : Axis(KeyCode.UpArrow, KeyCode.DownArrow);

    static float Axis(KeyCode plus, KeyCode minus) => (GetKey(plus) ? 1 : 0) - (GetKey(minus) ? 1 : 0);
}

public static class Application
{
    public static Dictionary<string, Action> levels = new Dictionary<string, Action>();
    public static string loadedLevelName;

    public static void LoadLevel(string name)
    {
        Object.scene.RemoveAll(gameObject => !gameObject.keep);
        loadedLevelName = name;
        levels[name]();
    }
}

public class Object
{
    internal static readonly List<GameObject> scene = new List<GameObject>();
    internal static readonly List<GameObject> destroyed = new List<GameObject>();
    public string name;

    /// <summary>
    /// In this stub the copy always starts active, whereas Unity's Instantiate keeps the original's
    /// active state.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
        foreach (var component in original.components.Skip(1))
        {
            var clone = (Component)component.MemberwiseClone();
            clone.gameObject = copy;
            copy.components.Add(clone);
        }
        copy.transform.position = position;
        return copy;
    }

    public static void Destroy(GameObject gameObject) => destroyed.Add(gameObject);

    public static void DontDestroyOnLoad(GameObject gameObject) => gameObject.keep = true;

    public static T[] FindObjectsOfType<T>() => scene.Where(gameObject => gameObject.activeSelf)
        .SelectMany(gameObject => gameObject.components.OfType<T>()).ToArray();

    public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();
}

public class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    internal bool keep;
    public string tag = "Untagged";
    public bool activeSelf = true;
    public Transform transform;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        scene.Add(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public void SetActive(bool value) => activeSelf = value;

    public static GameObject Find(string name) => scene.FirstOrDefault(gameObject => gameObject.activeSelf && gameObject.name == name);

    public static GameObject[] FindGameObjectsWithTag(string tag) =>
        scene.Where(gameObject => gameObject.activeSelf && gameObject.tag == tag).ToArray();
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
}

public class MonoBehaviour : Behaviour
{
    internal bool started;
}

public class Transform : Component
{
    public Vector3 position;
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
}

public class Collider2D : Behaviour
{
    public Vector2 size = new Vector2(1, 1);
}

public class AudioClip : Object
{
}

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public float volume;
    public float pitch;
    public bool loop;
    public bool isPlaying;

    /// <summary>
    /// Nothing clears isPlaying in this stub; in Unity it turns false when a non-looping clip ends.
    /// </summary>
    public void Play() => isPlaying = true;
}

public class Animator : Behaviour
{
    public List<string> triggers = new List<string>();
    public Dictionary<string, bool> bools = new Dictionary<string, bool>();
    public string state;
    public Dictionary<string, Action> events = new Dictionary<string, Action>();

    /// <summary>
    /// SetTrigger and Play run the named events at once in this stub; Unity only queues the change,
    /// and animation events fire as clips play.
    /// </summary>
    public void SetTrigger(string name)
    {
        triggers.Add(name);
        Fire(name);
    }

    public void SetBool(string name, bool value) => bools[name] = value;

    public void Play(string stateName)
    {
        state = stateName;
        Fire(stateName);
    }

    void Fire(string name) => events.GetValueOrDefault(name)?.Invoke();
}

public static class Engine
{
    static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

    public static void Frame(float seconds)
    {
        Time.deltaTime = seconds * Time.timeScale;
        // Awake waits for the next Frame here and runs just before Start; Unity calls Awake as
        // soon as the component is added to an active object.
        var fresh = Object.FindObjectsOfType<MonoBehaviour>().Where(behaviour => !behaviour.started).ToList();
        fresh.ForEach(behaviour => behaviour.started = true);
        fresh.ForEach(behaviour => Call(behaviour, "Awake"));
        fresh.ForEach(behaviour => Call(behaviour, "Start"));
        foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>())
        {
            if (behaviour.gameObject.activeSelf && Object.scene.Contains(behaviour.gameObject))
            {
                Call(behaviour, "Update");
            }
        }
        foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
        {
            // Bodies move only by their velocity in this stub; a default Unity Rigidbody2D also
            // falls under gravity.
            body.transform.position += body.velocity * Time.deltaTime;
        }
        // Here any two overlapping active colliders get trigger messages, with no Rigidbody2D or
        // trigger flag needed, unlike Unity.
        var colliders = Object.FindObjectsOfType<Collider2D>();
        var now = new HashSet<(Collider2D, Collider2D)>();
        for (int i = 0; i < colliders.Length; i++)
        {
            for (int j = i + 1; j < colliders.Length; j++)
            {
                if (Overlap(colliders[i], colliders[j]))
                {
                    now.Add((colliders[i], colliders[j]));
                }
            }
        }
        Touch(now.Except(touching), "OnTriggerEnter2D");
        Touch(touching.Except(now), "OnTriggerExit2D");
        touching = now;
        Object.destroyed.ForEach(gameObject => Object.scene.Remove(gameObject));
        Object.destroyed.Clear();
        Input.pressed.Clear();
    }

    static bool Overlap(Collider2D a, Collider2D b) =>
        Math.Abs(a.transform.position.x - b.transform.position.x) * 2 < a.size.x + b.size.x
        && Math.Abs(a.transform.position.y - b.transform.position.y) * 2 < a.size.y + b.size.y;

    static void Touch(IEnumerable<(Collider2D, Collider2D)> pairs, string method)
    {
        foreach (var (a, b) in pairs.ToList())
        {
            a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(behaviour => Call(behaviour, method, b));
            b.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(behaviour => Call(behaviour, method, a));
        }
    }

    static void Call(MonoBehaviour behaviour, string method, params object[] arguments) =>
        behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            ?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, arguments, null);
}
