// Stand-in for the Unity engine: objects, components, the transform hierarchy and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool isDestroyed;

        public string name { get; set; }

        // A destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) =>
            ReferenceEquals(a, b) || (a is null || a.isDestroyed) && (b is null || b.isDestroyed);

        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) => Engine.destroyed.Add(obj);

        public static void DestroyImmediate(Object obj)
        {
            if (obj == null) return;
            obj.isDestroyed = true;
            if (obj is Component component) component.owner.components.Remove(component);
            if (!(obj is GameObject gameObject)) return;
            gameObject.transform.SetParent(null, false);
            foreach (Transform child in gameObject.transform.children.ToArray()) DestroyImmediate(child.gameObject);
            foreach (Component each in gameObject.components) each.isDestroyed = true;
            Engine.objects.Remove(gameObject);
        }

        /// <summary>
        /// Only a GameObject can be cloned. Any other Object becomes null through the as cast, so
        /// Clone throws, unlike Unity, which clones a component's whole object and returns the
        /// component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object =>
            Clone(original as GameObject, original.name + "(Clone)") as T;

        /// <summary>
        /// Components are copied field by field and Awake is never called on the copies, unlike
        /// Unity, which runs Awake on the components of an active clone.
        /// </summary>
        static GameObject Clone(GameObject original, string name)
        {
            GameObject copy = new GameObject(name) { tag = original.tag };
            copy.SetActive(original.active);
            foreach (Component component in original.components)
            {
                Component clone = (Component)component.MemberwiseClone();
                clone.owner = copy;
                copy.components.Add(clone);
            }
            foreach (Transform child in original.transform.children)
                Clone(child.gameObject, child.gameObject.name).transform.SetParent(copy.transform, false);
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { owner = this };
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public string tag { get; set; }
        public bool active => activeSelf;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only sets the flag. Unity also calls OnEnable or OnDisable on the object's behaviours.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// Calls the component's Awake at once, as the engine does.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType);
            component.owner = this;
            // Awake runs even when the object is inactive, unlike Unity, which waits until the
            // object is activated.
            components.Add(component);
            (component as MonoBehaviour)?.Call("Awake");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) =>
            Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);

        /// <summary>
        /// Any string, null included, is accepted as a tag, so an undefined tag gives null here,
        /// unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
    }

    public class Component : Object
    {
        // A field, not a settable property, so that copying a component's settings leaves it alone.
        internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;

        public T GetComponent<T>() => owner.GetComponent<T>();
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value, true);
        }

        public int childCount => children.Count;

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
        }

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Finds a descendant by a path of names separated by "/".
        /// </summary>
        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string name in path.Split('/'))
            {
                found = found.children.FirstOrDefault(child => child.gameObject.name == name);
                if (found == null) return null;
            }
            return found;
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        internal void Call(string method) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);

        /// <summary>
        /// Runs the coroutine to its first yield at once; the frames resume it.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }
}
