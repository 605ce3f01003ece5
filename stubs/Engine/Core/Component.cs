// Stand-in for Unity's UnityEngine.Component: something attached to a GameObject.

namespace UnityEngine
{
    /// <summary>
    /// Instantiate copies only serialized fields (public or [SerializeField]) into a clone, so a component
    /// keeps the state that must survive cloning in such fields.
    /// </summary>
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, running, started, startQueued, pendingAwake, dying;

        public GameObject gameObject => go;

        public Transform transform => go._transform;

        internal override string NameValue
        {
            get { return go.name; }
            set { go.name = value; }
        }

        /// <summary>Enabled by itself (a plain Component always is).</summary>
        internal virtual bool EnabledSelf => true;

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        /// <summary>The first T on this object, else on its parents, nearest first.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = go._transform; t != null; t = t._parent)
            {
                Component c = t.go.GetComponent(typeof(T));
                if (c != null)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        /// <summary>The first T on this object, else on its children, depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            Component c = go.GetComponent(typeof(T));
            if (c != null)
            {
                return (T)(object)c;
            }
            foreach (Transform child in go._transform.children)
            {
                T found = child.GetComponentInChildren<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>What `screen` shows for this component, or null.</summary>
        protected internal virtual string Describe()
        {
            return null;
        }
    }
}
