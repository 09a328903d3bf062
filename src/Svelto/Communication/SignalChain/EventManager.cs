using System;

using UnityEngine;



namespace Svelto.Communication.SignalChain
{
    /// <summary>
    /// Create an Event Manager to send Notifications with optional data in the entire Component hierarchy
    /// Use the EventListener interface to receive your notifications
    /// Use any Unity Monobehaviours as Observers (Views, Mediators, Engines, etc ...)
    /// </summary>
    public class EventManager
    {
        Transform _root;

        public EventManager(Transform root)
        {
            this._root = root;
        }

        public void Send<T>(T notification)
        {
            Send(typeof(T), notification);
        }

        public void Send<T>()
        {
            Send(typeof(T));
        }

        void Send(Type notification)
        {
            Send(notification, null);
        }

        //note: We could do better without object and boxing
        public void Send(Type notificationType, object notification)
        {
            // get all the registered EventListener components related to this GameObject
            MonoBehaviour[] listeners = _root.GetComponents<MonoBehaviour>();

            foreach (MonoBehaviour l in listeners)
            {
                if (l is IEventListener)
                    (l as IEventListener).Listen<object>(notification != null ? notification : notificationType);
            }
        }

        public void Broadcast<T>()
        {
            Broadcast(typeof(T));
        }

        public void Broadcast<T>(T notification)
        {
            Broadcast(typeof(T), notification, false);
        }

        void Broadcast(Type notification)
        {
            Broadcast(notification, null, false);
        }

        // notify all children and its children etc... notifying from the root is the same as calling the function deep
        // notifyDisabled notifies also disabled components
        public void Broadcast<T>(T notification, bool notifyDisabled)
        {
            Broadcast(typeof(T), notification, notifyDisabled);
        }

        public void Broadcast(Type notification, bool notifyDisabled)
        {
            Broadcast(notification, null, notifyDisabled);
        }

        void Broadcast(Type notificationType, object notification, bool notifyDisabled)
        {
            // Searches root and every descendant. notifyDisabled is the includeInactive flag, so
            // inactive GameObjects are reached only when it is true.
            MonoBehaviour[] listeners = _root.GetComponentsInChildren<MonoBehaviour>(notifyDisabled);

            foreach (MonoBehaviour l in listeners)
            {
                if (l is IEventListener)
                    (l as IEventListener).Listen<object>(notification != null ? notification : notificationType);
            }
        }

        public void DeepBroadcast<T>()
        {
            DeepBroadcast(typeof(T));
        }

        public void DeepBroadcast<T>(T notification)
        {
            DeepBroadcast(typeof(T), notification);
        }

        void DeepBroadcast(Type notification)
        {
            DeepBroadcast(notification, null);
        }

        void DeepBroadcast(Type notificationType, object notification)
        {
            // Same as Broadcast, with inactive GameObjects always included.
            Broadcast(notificationType, notification, true);
        }
    }
}
