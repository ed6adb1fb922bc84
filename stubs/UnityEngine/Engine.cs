// Stand-in for the Unity engine, not its code: the frame loop, input, camera, 2D casts and scene loads.
// Engine is the host side: the start registers scene builders, sets input and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Scene builders by name: each creates its scene's objects in code.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        /// <summary>The running scene's objects, children included.</summary>
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static GameObject hovered;
        internal static int frame;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public int due;
        }

        public static void Frame()
        {
            frame++;
            foreach (var script in Scripts())
                if (!script.started)
                {
                    script.started = true;
                    // Only Start is sent on a script's first live frame here; Awake and OnEnable,
                    // which Unity also calls, are never sent.
                    Send(script, "Start");
                }
            foreach (var o in Live())
            {
                var body = o.GetComponent<Rigidbody2D>();
                // Bodies move only by their velocity here, with no gravity, unlike Unity, where a
                // Rigidbody2D falls under gravity by default.
                if (body != null)
                    o.transform.position += (Vector3)body.velocity * Time.deltaTime;
            }
            Triggers();
            var under = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero).collider?.gameObject;
            if (hovered != null && hovered != under)
                Message(hovered, "OnMouseExit");
            hovered = under;
            if (under != null)
                Message(under, "OnMouseOver");
            foreach (var script in Scripts())
                Send(script, "Update");
            routines.RemoveAll(r => r.owner.destroyed);
            foreach (var routine in routines.ToArray())
                if (routine.due <= frame && !routine.owner.destroyed && routine.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(routine);
                    Resume(routine);
                }
            foreach (var o in doomed)
                Remove(o);
            doomed.Clear();
            if (Application.loading != null)
                Load();
            Input.buttonDown = Input.buttonUp = false;
        }

        internal static void Resume(Routine routine)
        {
            if (!routine.steps.MoveNext())
                return;
            var wait = routine.steps.Current is WaitForSeconds w ? w.seconds : 0;
            routine.due = frame + Math.Max(1, (int)Math.Ceiling(wait / Time.deltaTime - 0.001f));
            routines.Add(routine);
        }

        internal static void Remove(Object obj)
        {
            obj.destroyed = true;
            if (obj is Component component)
                component.gameObject.components.Remove(component);
            if (obj is not GameObject o)
                return;
            objects.Remove(o);
            foreach (var c in o.components)
                c.destroyed = true;
            foreach (var child in o.transform.children)
                Remove(child.gameObject);
        }

        static void Load()
        {
            var name = Application.loading;
            Application.loading = null;
            foreach (var o in objects.ToArray())
                if (o.transform.parent == null && !o.persistent)
                    Remove(o);
            touching.Clear();
            hovered = null;
            SceneManagement.SceneManager.active = name;
            scenes[name]();
        }

        /// <summary>Trigger messages go to both objects when their boxes begin or stop overlapping and one has a body.</summary>
        static void Triggers()
        {
            var colliders = Colliders().ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Every overlapping pair with a body raises trigger messages here, unlike
                    // Unity, where one of the two colliders must be set as a trigger.
                    if ((a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null) && Overlaps(a, b.transform.position, b.size))
                        now.Add((a, b));
                }
            foreach (var (a, b) in now.Except(touching))
            {
                Message(a.gameObject, "OnTriggerEnter2D", b);
                Message(b.gameObject, "OnTriggerEnter2D", a);
            }
            foreach (var (a, b) in touching.Except(now))
                if (colliders.Contains(a) && colliders.Contains(b))
                {
                    Message(a.gameObject, "OnTriggerExit2D", b);
                    Message(b.gameObject, "OnTriggerExit2D", a);
                }
            touching = now;
        }

        internal static IEnumerable<Collider2D> Colliders() => Live().SelectMany(o => o.components.OfType<Collider2D>());

        internal static bool Overlaps(Collider2D c, Vector2 centre, Vector2 size)
        {
            var p = c.transform.position;
            return Math.Abs(p.x - centre.x) * 2 < c.size.x + size.x && Math.Abs(p.y - centre.y) * 2 < c.size.y + size.y;
        }

        static IEnumerable<GameObject> Live() => objects.ToArray().Where(o => !o.destroyed && o.activeInHierarchy);

        static IEnumerable<MonoBehaviour> Scripts() =>
            Live().SelectMany(o => o.components.OfType<MonoBehaviour>().ToArray()).Where(s => !s.destroyed && s.gameObject.activeInHierarchy);

        static void Message(GameObject o, string method, params object[] args)
        {
            foreach (var script in o.components.OfType<MonoBehaviour>().ToArray())
                if (!script.destroyed && o.activeInHierarchy)
                    Send(script, method, args);
        }

        /// <summary>Messages reach methods of that name whatever their access.</summary>
        static void Send(MonoBehaviour script, string method, params object[] args) =>
            script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at one sixtieth of a second here, unlike Unity, where it is the measured length of
        /// the last frame.
        /// </summary>
        public static float deltaTime => 1f / 60;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        /// <summary>Set by the host for the frame in which the left button is pressed / released.</summary>
        public static bool buttonDown, buttonUp;
        /// <summary>Keys that the host holds.</summary>
        public static readonly HashSet<string> held = new HashSet<string>();
        /// <summary>
        /// Only button 0 ever reports a press here; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && buttonDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && buttonUp;
        public static bool GetKey(string name) => held.Contains(name);
    }

    public static class Screen
    {
        public static int width = 640, height = 360;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    /// <summary>Orthographic, at world (0, 0), showing 10 world units of height.</summary>
    public class Camera
    {
        public static Camera main { get; } = new Camera();

        public Vector3 ScreenToWorldPoint(Vector3 p) =>
            new Vector3((p.x - Screen.width / 2f) * 10 / Screen.height, (p.y - Screen.height / 2f) * 10 / Screen.height, p.z);

        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(p), Vector3.forward);
    }

    /// <summary>Casts straight into the screen: only the box at the origin counts.</summary>
    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => BoxCast(origin, Vector2.zero, 0, direction);

        /// <summary>
        /// Angle and direction are ignored and nothing is swept: the box hits only a collider
        /// overlapping it at origin, unlike Unity, which moves the box along direction.
        /// </summary>
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction) =>
            new RaycastHit2D { collider = Engine.Colliders().FirstOrDefault(c => Engine.Overlaps(c, origin, size)) };
    }

    public static class Application
    {
        internal static string loading;

        /// <summary>At the end of the frame, every object not kept leaves and the named scene is built.</summary>
        public static void LoadLevel(string name) => loading = name;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        internal static string active;
        public static Scene GetActiveScene() => new Scene { name = active };
    }
}
