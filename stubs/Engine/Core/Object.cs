// Stand-in for Unity's UnityEngine.Object: base of everything the engine owns; a destroyed one equals null.
using StandIn;

namespace UnityEngine
{
    public class Object
    {
        private static int nextId;

        private readonly int id = ++nextId;
        private string _name;
        internal bool destroyed;

        public string name
        {
            get { return NameValue; }
            set { NameValue = value; }
        }

        internal virtual string NameValue
        {
            get { return _name; }
            set { _name = value; }
        }

        public int GetInstanceID()
        {
            return id;
        }

        /// <summary>Destroys the object at the end of the current frame (a GameObject with its children).</summary>
        public static void Destroy(Object obj)
        {
            Lifecycle.Destroy(obj);
        }

        /// <summary>Clones a GameObject (or the GameObject of a component) with its children and components under parent.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloning.Instantiate(original, parent);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other) || (other is null && destroyed);
        }

        public override int GetHashCode()
        {
            return id;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }
    }
}
