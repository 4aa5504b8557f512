// Stand-in for the Unity engine, not Unity: objects, behaviours, transforms, frames, scenes, input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
  public class Object
  {
    public string name;
    internal static readonly List<Component> all = new List<Component>(); // live components, in creation order

    /// <summary>
    /// Unlike Unity, which destroys at the end of the frame and can also destroy a single
    /// component, this stub destroys a GameObject at once and ignores any other object.
    /// </summary>
    public static void Destroy(Object obj)
    {
      var go = obj as GameObject;
      if (go == null || go.destroyed) return;
      go.destroyed = true;
      go.transform.parent?.children.Remove(go.transform);
      foreach (var child in go.transform.children.ToArray()) Destroy(child.gameObject);
      foreach (var c in go.components)
      {
        all.Remove(c);
        if (c is MonoBehaviour b) { b.StopAllCoroutines(); b.Send("OnDestroy"); }
      }
    }

    public static Object FindObjectOfType(Type type) =>
      all.FirstOrDefault(c => type.IsInstanceOfType(c) && c.gameObject.active);
  }

  public class GameObject : Object
  {
    internal readonly List<Component> components = new List<Component>();
    internal bool destroyed;
    public bool activeSelf { get; private set; } = true;
    public Transform transform { get; }
    internal bool active => activeSelf && (transform.parent == null || transform.parent.gameObject.active);

    public GameObject(string name) { this.name = name; transform = AddComponent<Transform>(); }
    /// <summary>
    /// Unlike Unity, no OnEnable or OnDisable is sent here; only the flag changes.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    /// <summary>
    /// Unlike Unity, which calls Awake on an active object as the component is added, this stub
    /// sends Awake only when a scene loads.
    /// </summary>
    public T AddComponent<T>() where T : Component, new()
    {
      var c = new T { gameObject = this };
      components.Add(c);
      all.Add(c);
      return c;
    }
  }

  public class Component : Object
  {
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() where T : class => gameObject.components.OfType<T>().FirstOrDefault();
    public T GetComponentInChildren<T>() where T : class =>
      GetComponent<T>() ?? transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
    public T GetComponentInParent<T>() where T : class => GetComponent<T>() ?? transform.parent?.GetComponentInParent<T>();
  }

  public class Behaviour : Component
  {
    public bool enabled = true;
  }

  public class MonoBehaviour : Behaviour
  {
    readonly List<(IEnumerator routine, int frame)> routines = new List<(IEnumerator, int)>();
    readonly List<(float time, string method)> invokes = new List<(float, string)>();

    // runs to the first yield at once, then a step each frame from the next one on
    public void StartCoroutine(IEnumerator routine)
    {
      if (routine.MoveNext()) routines.Add((routine, Engine.frame));
    }
    public void StopAllCoroutines() => routines.Clear();
    public void Invoke(string methodName, float time) => invokes.Add((Time.time + time, methodName));

    internal void Send(string message) =>
      GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);

    internal void Step()
    {
      foreach (var r in routines.ToArray())
        if (r.frame < Engine.frame && routines.Contains(r) && !r.routine.MoveNext()) routines.Remove(r);
      foreach (var i in invokes.Where(i => i.time <= Time.time + 1e-4f).ToArray()) { invokes.Remove(i); Send(i.method); }
    }
  }

  public class ScriptableObject : Object
  {
    public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
  }

  public class Transform : Component
  {
    internal readonly List<Transform> children = new List<Transform>();
    Quaternion localRotation = Quaternion.identity;
    public Vector3 localPosition;
    public Transform parent { get; private set; }

    public Vector3 position
    {
      get => parent == null ? localPosition : parent.rotation * localPosition + parent.position;
      set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
    }
    public Quaternion rotation
    {
      get => parent == null ? localRotation : parent.rotation * localRotation;
      set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
    }
    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value.x, value.y, value.z); }
    public Vector3 forward => rotation * new Vector3(0, 0, 1);
    public Vector3 right => rotation * new Vector3(1, 0, 0);
    public Vector3 up => rotation * new Vector3(0, 1, 0);

    // keeps the world position and rotation
    public void SetParent(Transform p)
    {
      Vector3 pos = position;
      Quaternion rot = rotation;
      parent?.children.Remove(this);
      parent = p;
      p?.children.Add(this);
      position = pos;
      rotation = rot;
    }
    public void Rotate(Vector3 axis, float angle, Space relativeTo)
    {
      Quaternion q = Quaternion.AngleAxis(angle, axis);
      rotation = relativeTo == Space.World ? q * rotation : rotation * q;
    }
  }

  // the host's part, which Unity's player loop plays: scenes by build index and frames
  public static class Engine
  {
    static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
    static int? pending;
    static bool inFrame;
    internal static int frame;

    public static void AddScene(int buildIndex, Action build) => scenes[buildIndex] = build;

    internal static void Load(int buildIndex)
    {
      if (inFrame) { pending = buildIndex; return; }
      foreach (var c in Object.all.ToArray()) Object.Destroy(c.gameObject);
      scenes[buildIndex]();
      Each(b => { if (b.gameObject.active) b.Send("Awake"); });
    }

    public static void Run(int frames)
    {
      for (int f = 0; f < frames; f++)
      {
        frame++;
        inFrame = true;
        Message("Update");
        Each(b => b.Step());
        Message("LateUpdate");
        Time.time += Time.deltaTime;
        Input.EndFrame();
        inFrame = false;
        if (pending is int index) { pending = null; Load(index); }
      }
    }

    static void Message(string name) => Each(b => { if (b.enabled && b.gameObject.active) b.Send(name); });
    static void Each(Action<MonoBehaviour> message)
    {
      foreach (var b in Object.all.OfType<MonoBehaviour>().ToArray()) if (!b.gameObject.destroyed) message(b);
    }
  }

  public static class Time
  {
    /// <summary>
    /// This is a fixed 1/30 s frame, unlike Unity's measured frame time.
    /// </summary>
    public static float deltaTime => 1f / 30f;
    public static float time { get; internal set; }
  }

  public static class Input
  {
    static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();

    public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
    public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
    public static bool anyKey => held.Count > 0;

    // the host's part: holds "Axis=value" axes and buttons from now on, the buttons down on the next frame only
    public static void Hold(params string[] keys)
    {
      axes.Clear(); held.Clear(); down.Clear();
      foreach (string[] kv in keys.Select(k => k.Trim().Split('=')).Where(kv => kv[0] != ""))
        if (kv.Length == 2) axes[kv[0]] = float.Parse(kv[1], CultureInfo.InvariantCulture);
        else if (held.Add(kv[0])) down.Add(kv[0]);
    }
    internal static void EndFrame() => down.Clear();
  }

  public enum CursorLockMode { None, Locked }
  public static class Cursor { public static CursorLockMode lockState; }

  public static class Debug
  {
    public static void LogWarning(object message) => Console.WriteLine(message);
  }

  public class SerializeField : Attribute { }
  public class TextArea : Attribute { }
  public class CreateAssetMenu : Attribute { public string menuName; }
  public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}

namespace UnityEngine.SceneManagement
{
  public static class SceneManager
  {
    // at the end of the frame: destroys every object and builds the scene anew
    public static void LoadScene(int sceneBuildIndex) => Engine.Load(sceneBuildIndex);
  }
}
