// Stand-in for the Unity engine (UnityEngine): GameObject (components, activation, lookups, messages).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_isPrefab;       // meaningful on a root: the whole tree is a prefab
        internal bool m_dontDestroy;    // meaningful on a root: survives LoadLevel

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            m_transform = new Transform();
            PlayerLoop.Attach(this, m_transform);
            PlayerLoop.Register(this);
        }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_transform; } }

        public bool activeSelf { get { return m_activeSelf; } }
        // Active in the parent chain, prefab or not.
        internal bool ActiveChain
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.m_parent)
                    if (!t.m_gameObject.m_activeSelf) return false;
                return true;
            }
        }
        internal bool IsPrefab { get { return m_transform.root.m_gameObject.m_isPrefab; } }
        public bool activeInHierarchy { get { return !m_destroyed && ActiveChain && !IsPrefab; } }
        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            m_activeSelf = value;
            PlayerLoop.SyncTree(this);
        }

        /// <summary>
        /// Find matches only the exact object name here, unlike Unity, which also accepts a
        /// slash-separated path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            return PlayerLoop.SceneObjects.Find(go => go.name == name && go.activeInHierarchy);
        }

        // ---- components
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            Component c = (Component)Activator.CreateInstance(componentType, true);
            PlayerLoop.FillSerialized(c);
            PlayerLoop.Attach(this, c);
            PlayerLoop.SyncComponent(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type)
        {
            foreach (Component c in m_components)
                if (!c.m_destroyed && c.GetType().Name == type) return c;
            return null;
        }
        public T[] GetComponents<T>() { return m_components.Where(c => !c.m_destroyed).OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            if (includeInactive || ActiveChain) CollectInChildren(includeInactive, result);
            return result.ToArray();
        }
        void CollectInChildren<T>(bool includeInactive, List<T> result)
        {
            result.AddRange(m_components.Where(c => !c.m_destroyed).OfType<T>());
            foreach (Transform child in m_transform.m_children)
                if (includeInactive || child.m_gameObject.m_activeSelf) child.m_gameObject.CollectInChildren(includeInactive, result);
        }

        // ---- messages (to MonoBehaviours, methods of any visibility; a missing receiver is no error)
        public void SendMessage(string methodName) { PlayerLoop.Send(this, methodName, false, null, false); }
        public void SendMessage(string methodName, object value) { PlayerLoop.Send(this, methodName, true, value, false); }
        public void BroadcastMessage(string methodName) { PlayerLoop.Send(this, methodName, false, null, true); }
    }
}
