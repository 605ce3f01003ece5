// Stand-in for Unity's UnityEngine.GameObject: a named node with a Transform, components and an active flag.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform _transform;
        internal bool _activeSelf = true;
        internal bool dying;
        internal string sceneName;

        public GameObject(string name)
        {
            this.name = name;
            _transform = new Transform();
            _transform.go = this;
            components.Add(_transform);
            sceneName = Scenes.Current;
            Lifecycle.Add(this);
        }

        public Transform transform => _transform;

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = _transform; t != null; t = t._parent)
                {
                    if (!t.go._activeSelf || t.go.destroyed)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>The scene of its root object.</summary>
        internal string Scene => _transform._parent != null ? _transform._parent.go.Scene : sceneName;

        /// <summary>Activates or deactivates the object; Awake/OnEnable or OnDisable run down its tree.</summary>
        public void SetActive(bool value)
        {
            // A destroyed object silently ignores the call here, while Unity throws a
            // MissingReferenceException for any use of a destroyed GameObject.
            if (_activeSelf == value || destroyed)
            {
                return;
            }
            _activeSelf = value;
            Lifecycle.RefreshTree(this);
        }

        public T GetComponent<T>()
        {
            Component c = GetComponent(typeof(T));
            return c == null ? default(T) : (T)(object)c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        /// <summary>Adds a component; on an active object its Awake and OnEnable run before this returns.</summary>
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return ReplaceTransform(type);
            }
            // An abstract type makes Activator.CreateInstance throw here, where Unity logs an
            // error and returns null.
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            Cloning.InitFields(c, 0);
            Lifecycle.Add(c);
            Lifecycle.Refresh(c);
            return c;
        }

        /// <summary>Adding a RectTransform swaps it in for the plain Transform, keeping place, parent and children.</summary>
        private Transform ReplaceTransform(Type type)
        {
            if (type.IsInstanceOfType(_transform))
            {
                return _transform;
            }
            Transform old = _transform;
            Transform t = (Transform)Activator.CreateInstance(type, true);
            t.go = this;
            t.CopyLocal(old);
            t._parent = old._parent;
            if (old._parent != null)
            {
                List<Transform> siblings = old._parent.children;
                siblings[siblings.IndexOf(old)] = t;
            }
            foreach (Transform child in old.children)
            {
                child._parent = t;
                t.children.Add(child);
            }
            old.children.Clear();
            old.destroyed = true;
            components[components.IndexOf(old)] = t;
            _transform = t;
            return t;
        }
    }
}
