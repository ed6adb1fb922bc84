// Stand-in for the Unity engine, not its code: objects, their components and the scripts' base class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.doomed.Add(obj);
        public static void DestroyImmediate(Object obj) => Engine.Remove(obj);
        public static void DontDestroyOnLoad(GameObject target) => target.persistent = true;

        public static GameObject Instantiate(GameObject original) => Copy(original, null);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = Copy(original, null);
            copy.transform.position = position;
            copy.transform.angle = rotation.degrees;
            return copy;
        }

        /// <summary>Puts a copy of original, its components and its children into the running scene.</summary>
        static GameObject Copy(GameObject original, Transform parent)
        {
            var copy = new GameObject(parent == null ? original.name + "(Clone)" : original.name)
                { tag = original.tag, activeSelf = original.activeSelf };
            copy.transform.parent = parent;
            copy.transform.position = original.transform.position;
            copy.transform.angle = original.transform.angle;
            foreach (var component in original.components)
            {
                // Fields are copied as they stand, so references into the original's hierarchy
                // still point at the original, unlike Unity, which points them at the copy.
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (var child in original.transform.children)
                Copy(child.gameObject, copy.transform);
            return copy;
        }
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when a tag not defined in the project
        /// is assigned.
        /// </summary>
        public string tag = "Untagged";
        public bool activeSelf = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent;

        /// <summary>A template (prefab) is kept out of the running scene.</summary>
        public GameObject(string name, bool template = false)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            if (!template)
                Engine.objects.Add(this);
        }

        public bool active => activeSelf;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string tag) => this.tag == tag;
        /// <summary>
        /// Transform is not in components, so GetComponent&lt;Transform&gt;() gives null here,
        /// unlike Unity.
        /// </summary>
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    /// <summary>Turns only about z; moving it moves its children.</summary>
    public class Transform : Component
    {
        Vector3 place;
        Transform parentTransform;
        internal float angle;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get => place;
            set
            {
                var shift = value - place;
                place = value;
                foreach (var child in children)
                    child.position += shift;
            }
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 eulerAngles => new Vector3(0, 0, (angle % 360 + 360) % 360);
        public Vector3 right => new Vector3(MathF.Cos(angle * Mathf.PI / 180), MathF.Sin(angle * Mathf.PI / 180), 0);
        public Vector3 up => new Vector3(-right.y, right.x, 0);
        /// <summary>
        /// Only the angle changes here: children neither turn nor move around their parent, as they
        /// do in Unity.
        /// </summary>
        public void Rotate(Vector3 eulers) => angle += eulers.z;
        public void Rotate(float xAngle, float yAngle, float zAngle) => angle += zAngle;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>Runs the routine to its first yield now; the frame resumes it later.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, steps = routine });
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    /// <summary>An axis-aligned box centred on its object.</summary>
    public class Collider2D : Component
    {
        public Vector2 size = Vector2.one;
    }

    public class TrailRenderer : Component
    {
        public string sortingLayerName;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
