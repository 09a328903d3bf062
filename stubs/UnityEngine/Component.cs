// Stand-in for the Unity engine (UnityEngine): Component, Behaviour, MonoBehaviour, coroutine and yield types.
using System.Collections;

namespace UnityEngine
{
    public partial class Component : Object
    {
        internal GameObject m_gameObject;
        internal bool m_awoken, m_started, m_enabledCalled;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.m_transform; } }
        public override string name { get { return m_gameObject.name; } }
        internal virtual bool EnabledFlag { get { return true; } }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }

        public void BroadcastMessage(string methodName) { m_gameObject.BroadcastMessage(methodName); }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        public bool enabled
        {
            get { return m_enabled; }
            set { if (m_enabled == value) return; m_enabled = value; PlayerLoop.SyncComponent(this); }
        }
        internal override bool EnabledFlag { get { return m_enabled; } }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// StartCoroutine returns nothing here, unlike Unity, which returns a Coroutine handle that
        /// StopCoroutine can take.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) { PlayerLoop.StartCoroutine(this, routine); }

        // Nothing is ever Invoke'd, so there is nothing to cancel.
        public void CancelInvoke() { }

        public static void print(object message) { Debug.Log(message); }
    }

    /// <summary>
    /// WaitForSeconds derives straight from object here, while in Unity it is a YieldInstruction.
    /// </summary>
    public sealed class WaitForSeconds
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public class AsyncOperation
    {
        internal string m_level;
        internal int m_steps;
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; }
        internal AsyncOperation() { allowSceneActivation = true; }
    }
}
