// Stand-in for the Unity engine (UnityEngine), the game's host, which can't run here. It holds
// the members that the plug-ins call, plus the few that a host needs to play the engine's part:
// Engine.RunFrame runs one frame, Input.HeldKeys and Input.mousePosition are set by the host,
// and GUIStyle.Drawn records what IMGUI drew.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Empty in this stub, unlike Unity, where the target object is kept alive across scene
        /// loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        // Only components of active objects are found, as on the engine.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in GameObject.All)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.Components)
                    if (c is T t) found.Add(t);
            }
            return found.ToArray();
        }
    }

    public class GameObject : Object
    {
        // Every object in creation order, so the latest created is drawn on top.
        internal static readonly List<GameObject> All = new List<GameObject>();
        internal readonly List<Component> Components = new List<Component>();
        private bool active = true;

        /// <summary>
        /// Unity gives a new GameObject a plain Transform, while this stub gives every object a
        /// RectTransform.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            // Every object sits on a RectTransform, so UI components find theirs.
            transform = (Transform)AddComponent(typeof(RectTransform));
            All.Add(this);
        }

        public Transform transform { get; private set; }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value) { active = value; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        // The engine calls Awake by name as soon as the component is added.
        public Component AddComponent(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObject = this;
            Components.Add(c);
            Engine.Call(c, "Awake");
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in Components)
                if (c is T t) return t;
            return null;
        }

        /// <summary>
        /// Inactive objects are searched too in this stub, unlike Unity, whose GetComponentInParent
        /// without includeInactive returns only components on active objects.
        /// </summary>
        public T GetComponentInParent<T>() where T : Component
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
    }

    public class Transform : Component
    {
        private readonly List<Transform> children = new List<Transform>();
        public Vector3 position;

        public Transform parent { get; private set; }

        /// <summary>
        /// worldPositionStays is ignored and position is left unchanged, unlike Unity, where true
        /// keeps the world position by adjusting the local one.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (this.parent != null) this.parent.children.Remove(this);
            this.parent = parent;
            if (parent != null) parent.children.Add(this);
        }

        public Transform GetChild(int index) { return children[index]; }

        // True for the transform itself too, as on the engine.
        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.parent)
                if (t == parent) return true;
            return false;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta;
        public Vector2 anchorMin;
        public Vector2 anchorMax;
        public Vector2 offsetMin;
        public Vector2 offsetMax;

        // The screen rectangle: position is the pivot point of a sizeDelta-sized box.
        internal bool Contains(Vector2 p)
        {
            float left = position.x - pivot.x * sizeDelta.x;
            float bottom = position.y - pivot.y * sizeDelta.y;
            return p.x >= left && p.x < left + sizeDelta.x && p.y >= bottom && p.y < bottom + sizeDelta.y;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        // Runs the routine up to its first yield at once, as the engine does.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { routine = routine };
            coroutines.Add(co);
            co.Step();
            return co;
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal float resumeAt;
        internal bool done;

        internal void Step()
        {
            if (!routine.MoveNext()) { done = true; return; }
            // A yielded nested IEnumerator or Coroutine waits only one frame here, unlike Unity,
            // which waits until it finishes.
            var wait = routine.Current as WaitForSeconds;
            resumeAt = Time.time + (wait != null ? wait.seconds : 0f);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float time;
    }

    // The engine's player loop, which the host drives one frame at a time.
    public static class Engine
    {
        public static void RunFrame(float deltaTime)
        {
            Time.time += deltaTime;
            MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.started) continue;
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in behaviours) Call(b, "Update");
            foreach (MonoBehaviour b in behaviours)
            {
                foreach (Coroutine co in b.coroutines.ToArray())
                    if (Time.time >= co.resumeAt) co.Step();
                b.coroutines.RemoveAll(co => co.done);
            }
        }

        // Awake, Start and Update are found by name, private or not.
        internal static void Call(object target, string method)
        {
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null) m.Invoke(target, null);
        }
    }

    public class Canvas : Component
    {
        public RenderMode renderMode;
        public int sortingOrder;
    }

    public enum RenderMode { ScreenSpaceOverlay }

    public enum KeyCode { T = 116 }

    public static class Input
    {
        public static readonly HashSet<KeyCode> HeldKeys = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key) { return HeldKeys.Contains(key); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 in this stub, unlike Unity, where Screen reports the current
        /// window size.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class Mathf
    {
        public static float Min(float a, float b) { return a < b ? a : b; }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 one { get { return new Vector2(1, 1); } }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public class Font : Object
    {
        /// <summary>
        /// The size is ignored and no OS font is loaded. The font only carries the joined names,
        /// which GUIStyle.Draw records.
        /// </summary>
        public static Font CreateDynamicFontFromOSFont(string[] fontnames, int size)
        {
            return new Font { name = string.Join(", ", fontnames) };
        }
    }

    public class GUIContent
    {
        public string text;
        public GUIContent(string text) { this.text = text; }
    }

    public class GUISkin
    {
        public Font font;
        public GUIStyle label = new GUIStyle();
    }

    public class GUIStyle
    {
        // What appeared on screen: each drawn text with the name of the font it was drawn in.
        public static readonly List<KeyValuePair<string, string>> Drawn = new List<KeyValuePair<string, string>>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Draw(Rect position, GUIContent content, int controlID)
        {
            Drawn.Add(new KeyValuePair<string, string>(content.text, GUI.skin.font != null ? GUI.skin.font.name : "(default)"));
        }
    }

    public static class GUI
    {
        public static GUISkin skin = new GUISkin();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Label(Rect position, string text) { skin.label.Draw(position, new GUIContent(text), 0); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Label(Rect position, GUIContent content) { skin.label.Draw(position, content, 0); }
    }

    public static class GUILayout { }
}
