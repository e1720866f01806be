// Stand-in for the Unity engine's built-in components and assets that the scripts only set or
// read (not the real engine): nothing is rendered, played or simulated; they hold their values.
// Placeholder assets are made by the host: new Sprite(name), new AudioClip(name).

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite() { }
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public AudioClip() { }
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = isActiveAndEnabled && clip is object; }
        public void Stop() { isPlaying = false; }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public void SetTrigger(string name) { }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public int sortingOrder;
    }

    public class MeshRenderer : Renderer { }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D { }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Rigidbody : Component
    {
        bool m_Sleeping;
        public void WakeUp() { m_Sleeping = false; }
        public void Sleep() { m_Sleeping = true; }
        public bool IsSleeping() => m_Sleeping;
    }
}
