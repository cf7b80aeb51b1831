// A plain stand-in for Unity's GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> componentList = new List<Component>();
        [NonSerialized] internal bool prefab;
        [NonSerialized] internal bool active = true;

        /// <summary>
        /// A RectTransform among components makes the transform a RectTransform; the others are added.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Host.objects.Add(this);
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            Host.Attach(this, transform);
            foreach (Type type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
        }

        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept here; Unity accepts layers 0 to 31 only.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Any string compares here; Unity reports an error for a tag that is not defined in its
        /// tag list.
        /// </summary>
        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            active = value;
            if (value)
            {
                Host.ActivateAll(this);
            }
            else
            {
                Host.DeactivateAll(this);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// Fills the serialized defaults, then sends Awake and OnEnable if the object is active in the
        /// scene and no Host.Load is building.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType, true);
            Host.Attach(this, component);
            Serialization.ApplyDefaults(component);
            Host.Activate(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in componentList)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default;
        }

        /// <summary>
        /// This object's components first, then its children's, depth-first.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component component in componentList)
            {
                if (component is T t)
                {
                    found.Add(t);
                }
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Collect(found, includeInactive);
            }
        }

        /// <summary>
        /// Inactive parents are searched here too; Unity's form without arguments returns
        /// components on active objects only.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        /// <summary>
        /// Calls the method named methodName on every MonoBehaviour of this object, with value as its
        /// argument when the method takes one.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A message that no method answers passes silently here; Unity's default
            // RequireReceiver option logs an error.
            foreach (Component component in componentList.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                {
                    Host.Send(behaviour, methodName, value);
                }
            }
        }

        // This object, then everything under it, depth-first.
        internal List<GameObject> Hierarchy()
        {
            List<GameObject> list = new List<GameObject>();
            AddTo(list);
            return list;
        }

        void AddTo(List<GameObject> list)
        {
            list.Add(this);
            foreach (Transform child in transform.children)
            {
                child.gameObject.AddTo(list);
            }
        }
    }
}
