// Stand-in for the Unity engine: objects, components and the transform hierarchy, written from
// the calls in src/. Engine.cs runs their life cycle.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // True for a live object, false for null or a destroyed one.
        public static implicit operator bool(Object o)
        {
            return (object)o != null && !o.destroyed;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Copy(original, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Copy(original, null, null);
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            if ((object)obj != null)
                Engine.destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            Engine.Root(go).kept = true;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool prefab;
        internal bool kept;

        public GameObject() : this("GameObject")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        public void SetActive(bool value)
        {
            active = value;
            Engine.WakeAll();
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
                if (c is T)
                    return (T)c;
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            Engine.WakeAll();
            return c;
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }

        public T GetComponent<T>() where T : Component
        {
            return owner.GetComponent<T>();
        }

        internal virtual void Awaken()
        {
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs at once up to the first yield; the frame loop resumes it.
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartRoutine(this, routine);
        }

        internal override void Awaken()
        {
            Engine.Call(this, "Awake");
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            // Ignores the parent's localScale, unlike Unity, whose world position also scales the
            // local offset by the parent's scale.
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
            set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        // Keeps the world position and rotation; the child goes last among its siblings.
        public Transform parent
        {
            get { return parentTransform; }
            // Only position and rotation are kept here; Unity's parent setter also changes
            // localScale so that the world scale stays the same.
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                SetParent(value);
                position = p;
                rotation = r;
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        internal void SetParent(Transform value)
        {
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            parentTransform = value;
            if (value != null)
                value.children.Add(this);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is dropped and AddComponent never reads this attribute, unlike Unity, which
        /// also adds the required component when a class carrying it is added.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
