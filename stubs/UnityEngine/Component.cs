// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (messages, coroutines, print).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.transform; } }
        public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }

        /// <summary>Called once a frame for the engine's own components (animation, navigation).</summary>
        internal virtual void EngineTick() { }
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;
        internal bool m_awoken;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                bool live = m_awoken && gameObject.activeInHierarchy;
                m_enabled = value;
                if (live && this is MonoBehaviour mb) EngineHost.Call(mb, value ? "OnEnable" : "OnDisable", null);
            }
        }

        public bool isActiveAndEnabled { get { return m_enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_started;
        internal List<Coroutine> m_coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in m_coroutines) c.m_done = true;
            m_coroutines.Clear();
        }

        /// <summary>Nothing in the game schedules an Invoke, so none is ever pending.</summary>
        public bool IsInvoking() { return false; }

        public static void print(object message) { Debug.Log(message); }
    }
}
