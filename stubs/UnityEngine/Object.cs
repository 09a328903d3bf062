// Stand-in for the Unity engine (UnityEngine): Object (null semantics, Destroy, Instantiate, DontDestroyOnLoad), attributes.
using System;

namespace UnityEngine
{
    public class Object
    {
        string m_name = "";
        internal bool m_destroyed, m_dying;

        public virtual string name { get { return m_name; } set { m_name = value; } }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (other != null && o == null) return false;
            return this == o;
        }

        internal static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static void Destroy(Object obj) { PlayerLoop.ScheduleDestroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { PlayerLoop.ScheduleDestroy(obj, t); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.m_dontDestroy = true;
        }

        // The scripts copy only prefab GameObjects.
        public static Object Instantiate(Object original) { return PlayerLoop.Clone((GameObject)original, false, Vector3.zero, Quaternion.identity); }
        /// <summary>
        /// An original that is not a GameObject throws an InvalidCastException here, unlike Unity,
        /// which can also clone components and other objects.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return PlayerLoop.Clone((GameObject)original, true, position, rotation); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
