// Part of the plain stand-in for Unity; Host itself is not Unity API: it plays Unity's part of loading and running a scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityEngine
{
    /// <summary>
    /// Holds the one scene. Messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy)
    /// reach MonoBehaviours by name through reflection; Reset and OnValidate are never sent.
    /// Destroy rule: every Destroy, in a frame or outside one, takes effect at the end of the first
    /// Frame whose scaled Time.time has reached its due time.
    /// </summary>
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        static readonly List<(Object target, float time)> destroys = new List<(Object, float)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool loading;
        static int frame;

        /// <summary>
        /// Runs build without sending any message; then fills the serialized defaults again and sends
        /// Awake and OnEnable to each component build added to an object active in the scene, in the
        /// order added. Prefabs get none.
        /// </summary>
        public static void Load(Action build)
        {
            int first = components.Count;
            loading = true;
            try
            {
                build();
            }
            finally
            {
                loading = false;
            }
            List<Component> added = components.GetRange(first, components.Count - first);
            foreach (Component component in added)
            {
                if (!component.destroyed)
                {
                    Serialization.ApplyDefaults(component);
                }
            }
            foreach (Component component in added)
            {
                Activate(component);
            }
        }

        /// <summary>
        /// One frame: time and input advance; Start goes to every enabled, active behaviour not yet
        /// started (again until none is left); then Update, coroutine steps, LateUpdate, and the due
        /// destroys.
        /// </summary>
        public static void Frame(float deltaTime = 1f / 60)
        {
            frame++;
            Time.Advance(deltaTime);
            Input.Advance();

            bool started = true;
            while (started)
            {
                started = false;
                foreach (MonoBehaviour behaviour in Behaviours())
                {
                    if (behaviour.live && !behaviour.started)
                    {
                        behaviour.started = true;
                        Send(behaviour, "Start");
                        started = true;
                    }
                }
            }

            Run("Update");
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.done)
                {
                    continue;
                }
                if (coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutine.done = true;
                }
                else if (coroutine.frame != frame && Time.time >= coroutine.waitUntil)
                {
                    Step(coroutine);
                }
            }
            coroutines.RemoveAll(c => c.done);
            Run("LateUpdate");

            for (int i = 0; i < destroys.Count; i++)
            {
                if (destroys[i].time <= Time.time)
                {
                    Object target = destroys[i].target;
                    destroys.RemoveAt(i--);
                    DestroyNow(target);
                }
            }
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
        }

        /// <summary>
        /// Forgets the scene (its objects count as destroyed; no message is sent) and resets Time,
        /// PlayerPrefs, input, axes, Screen.width (1080) and Random's seed.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject o in objects)
            {
                o.destroyed = true;
            }
            foreach (Component c in components)
            {
                c.destroyed = true;
            }
            objects.Clear();
            components.Clear();
            destroys.Clear();
            coroutines.Clear();
            loading = false;
            frame = 0;
            Time.Reset();
            PlayerPrefs.DeleteAll();
            Input.Reset();
            CrossPlatformInputManager.Clear();
            Screen.width = 1080;
            Random.Reset();
        }

        /// <summary>
        /// Marks go and everything under it as a prefab asset: outside the scene, so no messages, no
        /// Find, no updates. Make it a prefab before adding behaviours, or inside Load.
        /// </summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (GameObject o in go.Hierarchy())
            {
                o.prefab = true;
            }
            return go;
        }

        /// <summary>
        /// The mouse position applies at once; the pressed state at the next Frame.
        /// </summary>
        public static void SetMouse(Vector3 position, bool pressed) => Input.Set(position, pressed);

        public static void SetScreenWidth(int width) => Screen.width = width;

        internal static void Attach(GameObject go, Component component)
        {
            component.owner = go;
            go.componentList.Add(component);
            components.Add(component);
        }

        // Awake (once) and OnEnable for a behaviour whose object is active in the scene.
        internal static void Activate(Component component)
        {
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (loading || behaviour == null || behaviour.destroyed || behaviour.gameObject.prefab || !behaviour.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            if (behaviour.enabled && !behaviour.live && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.live = true;
                Send(behaviour, "OnEnable");
            }
        }

        internal static void Deactivate(Component component)
        {
            if (component is MonoBehaviour behaviour && behaviour.live)
            {
                behaviour.live = false;
                Send(behaviour, "OnDisable");
            }
        }

        internal static void ActivateAll(GameObject go)
        {
            foreach (GameObject o in go.Hierarchy())
            {
                foreach (Component component in o.componentList.ToArray())
                {
                    Activate(component);
                }
            }
        }

        internal static void DeactivateAll(GameObject go)
        {
            foreach (GameObject o in go.Hierarchy())
            {
                if (!o.activeInHierarchy)
                {
                    foreach (Component component in o.componentList.ToArray())
                    {
                        Deactivate(component);
                    }
                }
            }
        }

        // Calls the most derived method named name, private ones too, with value when it takes one.
        internal static void Send(MonoBehaviour target, string name, object value = null)
        {
            MethodInfo method = FindMethod(target.GetType(), name);
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Throw(e.InnerException);
            }
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found))
            {
                return found;
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; found == null && t != null && t.Assembly != typeof(Host).Assembly; t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(flags))
                {
                    if (method.Name == name && method.GetParameters().Length <= 1)
                    {
                        found = method;
                        break;
                    }
                }
            }
            methods[(type, name)] = found;
            return found;
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (Component component in components)
            {
                if (component is MonoBehaviour behaviour)
                {
                    list.Add(behaviour);
                }
            }
            return list;
        }

        static void Run(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.started && behaviour.live)
                {
                    Send(behaviour, message);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        // yield null or any other value waits a frame; WaitForSeconds waits that much scaled time.
        static void Step(Coroutine coroutine)
        {
            coroutine.frame = frame;
            if (!coroutine.routine.MoveNext())
            {
                coroutine.done = true;
                return;
            }
            WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
            coroutine.waitUntil = wait != null ? Time.time + wait.seconds : 0;
        }

        internal static void DestroyLater(Object target, float delay)
        {
            if (!Object.IsNull(target))
            {
                destroys.Add((target, Time.time + delay));
            }
        }

        // OnDisable, then OnDestroy, to every behaviour of target (a GameObject with all under it, or
        // one component).
        static void DestroyNow(Object target)
        {
            if (target.destroyed || target is Transform)
            {
                return;
            }
            List<GameObject> hierarchy = target is GameObject go ? go.Hierarchy() : new List<GameObject>();
            List<Component> parts = new List<Component>();
            if (target is Component single)
            {
                parts.Add(single);
            }
            foreach (GameObject o in hierarchy)
            {
                parts.AddRange(o.componentList);
            }
            foreach (Component component in parts)
            {
                Deactivate(component);
            }
            foreach (Component component in parts)
            {
                if (component is MonoBehaviour behaviour && behaviour.awoken)
                {
                    Send(behaviour, "OnDestroy");
                }
            }
            foreach (Component component in parts)
            {
                component.destroyed = true;
            }
            foreach (GameObject o in hierarchy)
            {
                o.destroyed = true;
            }
            if (target is Component part)
            {
                part.gameObject.componentList.Remove(part);
            }
            else if (hierarchy.Count > 0)
            {
                hierarchy[0].transform.Link(null);
            }
            target.destroyed = true;
        }

        internal static List<T> Find<T>(bool firstOnly) where T : Object
        {
            List<T> found = new List<T>();
            IEnumerable<Object> candidates = typeof(T) == typeof(GameObject) ? objects : components;
            foreach (Object o in candidates)
            {
                GameObject go = o as GameObject ?? ((Component)o).gameObject;
                if (o is T t && !o.destroyed && !go.prefab && go.activeInHierarchy)
                {
                    found.Add(t);
                    if (firstOnly)
                    {
                        break;
                    }
                }
            }
            return found;
        }

        // Copies original's GameObject with all under it, places the copy, then activates it.
        internal static T Instantiate<T>(T original, Transform parent, bool place, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<Object, Object> map = Serialization.Clone(source, parent);
            GameObject copy = (GameObject)map[source];
            if (place)
            {
                copy.transform.SetPositionAndRotation(position, rotation);
            }
            else if (parent == null)
            {
                copy.transform.SetPositionAndRotation(source.transform.position, source.transform.rotation);
            }
            ActivateAll(copy);
            return (T)map[original];
        }
    }
}
