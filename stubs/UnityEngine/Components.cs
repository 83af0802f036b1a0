// Stand-in for the Unity engine: the plain built-in components the game drives (Animator, AudioSource,
// AudioListener, ParticleSystem, Light, NavMeshAgent). Nothing is drawn or heard; their state is kept.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string m_name;
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) { return m_name == name; }
    }

    /// <summary>Every state is a one-second clip: normalizedTime grows by the frame's time.</summary>
    public class Animator : Behaviour
    {
        string m_state = string.Empty;
        float m_time;

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            m_state = stateName;
            m_time = normalizedTime;
        }

        /// <summary>Each trigger names the state it leads to.</summary>
        public void SetTrigger(string name) { Play(name); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { m_name = m_state, normalizedTime = m_time };
        }

        internal override void EngineTick() { m_time += Time.deltaTime; }
    }

    public class AudioSource : Behaviour
    {
        bool m_playing;
        float m_startTime;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;

        /// <summary>Plays for the clip's length.</summary>
        public bool isPlaying
        {
            get { return m_playing && clip != null && Time.time - m_startTime < clip.length; }
        }

        public void Play()
        {
            m_playing = true;
            m_startTime = Time.time;
        }

        public void Stop() { m_playing = false; }
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>No particles are made, so there are none to clear.</summary>
        public void Clear() { }
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    /// <summary>Walks its transform in a straight line toward the destination at its speed each frame
    /// while enabled.</summary>
    public class NavMeshAgent : Behaviour
    {
        bool m_hasPath;

        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public Vector3 destination { get; private set; }

        public Vector3 desiredVelocity
        {
            get
            {
                if (!m_hasPath) return Vector3.zero;
                Vector3 d = destination - transform.position;
                return d.magnitude <= stoppingDistance ? Vector3.zero : d.normalized * speed;
            }
        }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            m_hasPath = true;
            return true;
        }

        /// <summary>Nothing stops the agent, so there is nothing to resume.</summary>
        public void Resume() { }

        internal override void EngineTick()
        {
            if (!m_hasPath || !updatePosition) return;
            Vector3 d = destination - transform.position;
            float step = speed * Time.deltaTime;
            transform.position = d.magnitude <= step ? destination : transform.position + d.normalized * step;
        }
    }
}
