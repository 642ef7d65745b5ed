// Plain stand-in for the Unity engine (UnityEngine), written from this project's calls: no physics, no rendering, no sound.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;

    public static implicit operator bool(Object obj) => obj is { destroyed: false };

    /// <summary>
    /// Acts at once and accepts only a GameObject, calling OnDestroy immediately; Unity defers
    /// destruction to frame end and can destroy single components.
    /// </summary>
    public static void Destroy(Object obj)
    {
        GameObject gameObject = (GameObject)obj;
        gameObject.destroyed = true;
        foreach (Component component in gameObject.components)
        {
            component.destroyed = true;
            FrameLoop.Call(component, "OnDestroy");
        }
    }
}

public class GameObject : Object
{
    public string name;
    public bool activeSelf = true;
    public Transform transform;
    internal List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
    }

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        // Awake and Start wait for the next FrameLoop.Frame here; Unity calls Awake during
        // AddComponent.
        if (component is MonoBehaviour behaviour) FrameLoop.added.Add(behaviour);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public void SetActive(bool value) => activeSelf = value;

    public void SendMessage(string methodName, object value = null)
    {
        foreach (Component component in components.ToArray()) FrameLoop.Call(component, methodName, value);
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    /// <summary>
    /// Looks only at this object's own components; Unity also searches children.
    /// </summary>
    public T[] GetComponentsInChildren<T>() => gameObject.components.OfType<T>().ToArray();
}

public class Behaviour : Component { public bool enabled = true; }
public class MonoBehaviour : Behaviour { }

public class Transform : Component
{
    public Vector3 position, localEulerAngles, localScale = Vector3.one;
    public void Rotate(float x, float y, float z) => localEulerAngles += new Vector3(x, y, z);
}

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 zero => new Vector2(0, 0);
    public float magnitude => MathF.Sqrt(x * x + y * y);
    public Vector2 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;
    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    public override string ToString() => $"({x:F2}, {y:F2})";
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 one => new Vector3(1, 1, 1);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
}

public static class Mathf
{
    public static float Sin(float f) => MathF.Sin(f);
    public static float Clamp01(float value) => Math.Clamp(value, 0, 1);
}

public static class Random
{
    private static readonly System.Random random = new();
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    public static int Range(int min, int max) => random.Next(min, max);
}

public static class Time
{
    internal static int frames;
    public static float fixedDeltaTime => 0.02f;
    /// <summary>
    /// Counts frames times 0.02 s and moves only in FrameLoop.Frame; Unity's unscaledTime is real
    /// time.
    /// </summary>
    public static float unscaledTime => frames * fixedDeltaTime;
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float gravityScale = 1;
    public bool isKinematic;
}

public class Animator : Behaviour { public void SetFloat(string name, float value) { } public void SetTrigger(string name) { } public void ResetTrigger(string name) { } }

public class AudioClip : Object { }
public class AudioSource : Behaviour { public void PlayOneShot(AudioClip clip, float volumeScale = 1) { } }
public class ParticleSystem : Component { public void Emit(int count) { } }
public class CanvasGroup : Behaviour { public float alpha = 1; }
public class SpriteRenderer : Component { public Color color = new Color(1, 1, 1, 1); }
public class Collider2D : Behaviour { }
public class BoxCollider2D : Collider2D { public Vector2 offset, size; }
public class Collision2D { public GameObject gameObject; public Vector2 relativeVelocity; }

public class Camera : Behaviour
{
    public static Camera main;
    /// <summary>
    /// main is the last Camera constructed; Unity returns the first enabled camera tagged
    /// MainCamera.
    /// </summary>
    public Camera() { main = this; }
}

public static class Gizmos
{
    public static Color color;
    public static void DrawCube(Vector3 center, Vector3 size) => Console.WriteLine($"Gizmos.DrawCube center={center} size={size} color={color}");
}

public static class Application
{
    public static bool QuitRequested { get; private set; }
    /// <summary>
    /// Only records the request; Unity closes the running player.
    /// </summary>
    public static void Quit() => QuitRequested = true;
}

public class SerializeField : Attribute { }
public abstract class PropertyAttribute : Attribute { }
public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
public class DefaultExecutionOrder(int order) : Attribute { public int order = order; }

// The frame loop: the engine's own part in this stand-in, no Unity API. Frame() runs one fixed frame of 0.02 s.
public static class FrameLoop
{
    internal static List<MonoBehaviour> added = new();
    private static List<MonoBehaviour> behaviours = new();

    public static void Frame()
    {
        // Only new behaviours are sorted by execution order, and only for Awake and Start; Unity
        // applies the order to every event function.
        MonoBehaviour[] fresh = added.OrderBy(b => b.GetType().GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0).ToArray();
        added.Clear();
        behaviours.AddRange(fresh);
        foreach (MonoBehaviour behaviour in fresh) Call(behaviour, "Awake");
        foreach (MonoBehaviour behaviour in fresh) Call(behaviour, "Start");
        foreach (string message in new[] { "FixedUpdate", "Update", "LateUpdate" })
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour && behaviour.enabled && behaviour.gameObject.activeSelf) Call(behaviour, message);
            }
        }
        behaviours.RemoveAll(behaviour => !behaviour);
        Time.frames++;
    }

    internal static void Call(object target, string name, object value = null)
    {
        MethodInfo method = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        method?.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
    }
}
