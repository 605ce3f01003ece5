// Stand-in for Unity's script lifecycle: Awake, OnEnable, Start, the update calls, OnDisable, OnDestroy and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    /// <summary>The engine's script methods of one component type, found by their names (private too).</summary>
    internal sealed class Magic
    {
        private static readonly Dictionary<Type, Magic> cache = new Dictionary<Type, Magic>();

        public MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationFocus;

        public static Magic For(Type type)
        {
            if (!cache.TryGetValue(type, out Magic m))
            {
                m = new Magic
                {
                    Awake = Find(type, "Awake"),
                    OnEnable = Find(type, "OnEnable"),
                    Start = Find(type, "Start"),
                    FixedUpdate = Find(type, "FixedUpdate"),
                    Update = Find(type, "Update"),
                    LateUpdate = Find(type, "LateUpdate"),
                    OnDisable = Find(type, "OnDisable"),
                    OnDestroy = Find(type, "OnDestroy"),
                    OnApplicationFocus = Find(type, "OnApplicationFocus", typeof(bool)),
                };
                cache[type] = m;
            }
            return m;
        }

        private static MethodInfo Find(Type type, string name, params Type[] parameters)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
            {
                MethodInfo method = t.GetMethod(name, flags, null, parameters, null);
                if (method != null)
                {
                    return method;
                }
            }
            return null;
        }
    }

    internal static class Lifecycle
    {
        /// <summary>Live GameObjects and (non-Transform) components, in creation order.</summary>
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();

        private static readonly List<Component> pendingStarts = new List<Component>();
        private static readonly List<Object> pendingDestroys = new List<Object>();
        private static readonly List<Component> deferred = new List<Component>();
        private static int deferDepth;

        internal static void Add(GameObject go)
        {
            objects.Add(go);
        }

        internal static void Add(Component c)
        {
            components.Add(c);
            if (deferDepth > 0)
            {
                c.pendingAwake = true;
                deferred.Add(c);
            }
        }

        /// <summary>Holds back Awake/OnEnable of new components (scene building, cloning) until the matching EndDefer.</summary>
        internal static void BeginDefer()
        {
            deferDepth++;
        }

        internal static void EndDefer()
        {
            if (--deferDepth > 0)
            {
                return;
            }
            List<Component> list = new List<Component>(deferred);
            deferred.Clear();
            foreach (Component c in list)
            {
                c.pendingAwake = false;
            }
            foreach (Component c in list)
            {
                Refresh(c);
            }
        }

        /// <summary>Brings a component's state in line: Awake once when active, OnEnable / OnDisable on change.</summary>
        internal static void Refresh(Component c)
        {
            if (c.destroyed || c.pendingAwake || c.go == null)
            {
                return;
            }
            bool active = IsActive(c);
            if (!active && c is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
            }
            Magic magic = Magic.For(c.GetType());
            if (active && !c.awoken)
            {
                c.awoken = true;
                Call(c, magic.Awake);
                active = IsActive(c);
            }
            bool run = active && c.EnabledSelf;
            if (run && !c.running)
            {
                c.running = true;
                if (!c.started && !c.startQueued)
                {
                    c.startQueued = true;
                    pendingStarts.Add(c);
                }
                Call(c, magic.OnEnable);
            }
            else if (!run && c.running)
            {
                c.running = false;
                Call(c, magic.OnDisable);
            }
        }

        private static bool IsActive(Component c)
        {
            return !c.destroyed && !c.dying && !c.go.dying && c.go.activeInHierarchy;
        }

        /// <summary>Refreshes every component of the object and its descendants, parents first.</summary>
        internal static void RefreshTree(GameObject go)
        {
            foreach (GameObject g in Subtree(go))
            {
                foreach (Component c in g.components.ToArray())
                {
                    Refresh(c);
                }
            }
        }

        internal static List<GameObject> Subtree(GameObject go)
        {
            List<GameObject> list = new List<GameObject>();
            AddSubtree(go, list);
            return list;
        }

        private static void AddSubtree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go._transform.children.ToArray())
            {
                AddSubtree(child.go, list);
            }
        }

        /// <summary>Calls Start on every running component that has not started; those enabled meanwhile too.</summary>
        internal static void RunStarts()
        {
            pendingStarts.RemoveAll(c => c.destroyed);
            List<Component> ready = pendingStarts.FindAll(c => c.running);
            while (ready.Count > 0)
            {
                foreach (Component c in ready)
                {
                    if (!c.running || c.started || c.destroyed)
                    {
                        continue;
                    }
                    pendingStarts.Remove(c);
                    c.started = true;
                    if (Call(c, Magic.For(c.GetType()).Start) is IEnumerator routine && c is MonoBehaviour mb)
                    {
                        mb.StartCoroutine(routine);
                    }
                }
                pendingStarts.RemoveAll(c => c.destroyed);
                ready = pendingStarts.FindAll(c => c.running);
            }
        }

        /// <summary>Calls a script method on the running components that have it (started ones only when asked).</summary>
        internal static void Broadcast(Func<Magic, MethodInfo> pick, bool startedOnly, object[] args = null)
        {
            foreach (Component c in components.ToArray())
            {
                MethodInfo method = pick(Magic.For(c.GetType()));
                if (method != null && c.running && !c.destroyed && (c.started || !startedOnly))
                {
                    Call(c, method, args);
                }
            }
        }

        /// <summary>Runs a script method; an exception is logged as an error, as the engine does.</summary>
        internal static object Call(Component c, MethodInfo method, object[] args = null)
        {
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return null;
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj == null || pendingDestroys.Contains(obj))
            {
                return;
            }
            pendingDestroys.Add(obj);
        }

        /// <summary>Runs the Destroys asked for so far (and those they ask for).</summary>
        internal static void RunDestroys()
        {
            while (pendingDestroys.Count > 0)
            {
                Object obj = pendingDestroys[0];
                pendingDestroys.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject go)
            {
                List<GameObject> tree = Subtree(go);
                foreach (GameObject g in tree)
                {
                    g.dying = true;
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        Refresh(c);
                    }
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c.awoken && !c.destroyed)
                        {
                            Call(c, Magic.For(c.GetType()).OnDestroy);
                        }
                    }
                }
                go._transform.Link(null);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components)
                    {
                        Forget(c);
                    }
                    objects.Remove(g);
                    g.destroyed = true;
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                c.dying = true;
                Refresh(c);
                if (c.awoken)
                {
                    Call(c, Magic.For(c.GetType()).OnDestroy);
                }
                c.go.components.Remove(c);
                Forget(c);
            }
        }

        private static void Forget(Component c)
        {
            components.Remove(c);
            pendingStarts.Remove(c);
            deferred.Remove(c);
            c.destroyed = true;
        }

        /// <summary>Destroys every object at once and forgets all pending work.</summary>
        internal static void Clear()
        {
            pendingDestroys.Clear();
            while (objects.Count > 0)
            {
                GameObject root = objects.Find(g => g._transform._parent == null) ?? objects[0];
                DestroyNow(root);
                objects.Remove(root);
            }
            components.Clear();
            pendingStarts.Clear();
            pendingDestroys.Clear();
            deferred.Clear();
            deferDepth = 0;
        }
    }
}
