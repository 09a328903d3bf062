// Stand-in for the Unity engine (UnityEngine): GameObject (components, activation, lookups, messages).
using System;
using System.Collections.Generic;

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
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            m_activeSelf = value;
            PlayerLoop.SyncTree(this);
        }

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            string[] path = name.Trim('/').Split('/');
            foreach (GameObject go in PlayerLoop.SceneObjectsList())
            {
                if (go.name != path[0] || !go.activeInHierarchy) continue;
                if (name.StartsWith("/") && go.m_transform.m_parent != null) continue;
                Transform t = go.m_transform;
                for (int i = 1; i < path.Length && t != null; i++)
                {
                    Transform next = t.Find(path[i]);
                    t = next != null && next.gameObject.activeInHierarchy ? next : null;
                }
                if (t != null) return t.gameObject;
            }
            return null;
        }

        // ---- components
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            if (m_destroyed) throw new InvalidOperationException("AddComponent on a destroyed GameObject");
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract || componentType == typeof(Transform))
                throw new ArgumentException("AddComponent: not a component type: " + componentType);
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null && !req.IsAbstract) AddComponent(req);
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
            {
                if (c.m_destroyed) continue;
                for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                    if (t.Name == type || t.FullName == type) return c;
            }
            return null;
        }
        public Component[] GetComponents(Type type) { return m_components.FindAll(c => !c.m_destroyed && type.IsInstanceOfType(c)).ToArray(); }
        public T[] GetComponents<T>() { return Cast<T>(GetComponents(typeof(T))); }

        public Component GetComponentInChildren(Type type)
        {
            Component[] all = GetComponentsInChildren(type, false);
            return all.Length > 0 ? all[0] : null;
        }
        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> result = new List<Component>();
            if (includeInactive || ActiveChain) CollectInChildren(type, includeInactive, result);
            return result.ToArray();
        }
        void CollectInChildren(Type type, bool includeInactive, List<Component> result)
        {
            foreach (Component c in m_components)
                if (!c.m_destroyed && type.IsInstanceOfType(c)) result.Add(c);
            foreach (Transform child in m_transform.m_children)
                if (includeInactive || child.m_gameObject.m_activeSelf) child.m_gameObject.CollectInChildren(type, includeInactive, result);
        }
        public T[] GetComponentsInChildren<T>() { return Cast<T>(GetComponentsInChildren(typeof(T), false)); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }

        internal static T[] Cast<T>(Component[] a)
        {
            T[] r = new T[a.Length];
            for (int i = 0; i < a.Length; i++) r[i] = (T)(object)a[i];
            return r;
        }

        // ---- messages (to MonoBehaviours, methods of any visibility)
        public void SendMessage(string methodName) { PlayerLoop.Send(this, methodName, false, null, SendMessageOptions.RequireReceiver, 0); }
        public void SendMessage(string methodName, object value) { PlayerLoop.Send(this, methodName, true, value, SendMessageOptions.RequireReceiver, 0); }
        public void SendMessage(string methodName, SendMessageOptions options) { PlayerLoop.Send(this, methodName, false, null, options, 0); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { PlayerLoop.Send(this, methodName, true, value, options, 0); }
        public void BroadcastMessage(string methodName) { PlayerLoop.Send(this, methodName, false, null, SendMessageOptions.RequireReceiver, 1); }
        public void BroadcastMessage(string methodName, object parameter) { PlayerLoop.Send(this, methodName, true, parameter, SendMessageOptions.RequireReceiver, 1); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { PlayerLoop.Send(this, methodName, false, null, options, 1); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { PlayerLoop.Send(this, methodName, true, parameter, options, 1); }
    }
}
