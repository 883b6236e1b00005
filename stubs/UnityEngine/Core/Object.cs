// Stand-in for UnityEngine.Object: the base of every engine object. A destroyed object compares
// equal to null and converts to false; Destroy takes effect at the end of the frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        [SerializeField] string m_Name = "";
        internal bool destroyed;
        static int nextId;
        readonly int id = ++nextId;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        public int GetInstanceID() { return id; }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other)
        {
            if (other == null) return IsNull(this);
            return other is Object o && this == o;
        }

        public override int GetHashCode() { return id; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { Engine.Destroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // A child object marks its whole root here, whereas Unity applies this only to root
            // objects and warns for others.
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Serializer.Instantiate(original, null, false, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Serializer.Instantiate(original, null, false, position, rotation);
        }

        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
        {
            return Serializer.Instantiate(original, parent, instantiateInWorldSpace, null, null);
        }

        /// <summary>Active objects only, as in Unity.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            // Only components are searched, so FindObjectOfType<GameObject> gives null here,
            // whereas Unity can also return GameObjects.
            return Engine.ActiveComponents<Component>().OfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.ActiveComponents<Component>().OfType<T>().ToArray();
        }
    }
}
