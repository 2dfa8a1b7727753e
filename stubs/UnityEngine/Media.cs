// Stands in for the Unity engine API: Animator, ParticleSystem, Camera, Renderer, Material, Texture,
// Collider and BoxCollider. Nothing is drawn; each records what it was told, and an Animator sends
// the animation events its view lists.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly string m_Name;
        private readonly float m_Time;

        internal AnimatorStateInfo(string name, float time)
        {
            m_Name = name;
            m_Time = time;
        }

        public float normalizedTime { get { return m_Time; } }

        public bool IsName(string name)
        {
            return name == m_Name || name.EndsWith("." + m_Name, System.StringComparison.Ordinal);
        }
    }

    // The clips' animation events, which Unity keeps in the clip assets: a view lists them on its
    // Animator, and playing a state sends each of its events' function to the object after its time.
    [Serializable]
    public class AnimationEvent
    {
        public string state;
        public float time;
        public string functionName;
    }

    public sealed class Animator : Behaviour
    {
        public List<AnimationEvent> events = new List<AnimationEvent>();
        // The controller's default state, which Unity enters whenever the Animator starts running
        // (enabled on an active object); a view whose code plays no state names it here.
        public string entryState;
        private readonly List<Engine.InvokeEntry> m_Pending = new List<Engine.InvokeEntry>();
        private string m_State = "";
        private float m_StateTime;
        private readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

        public void Play(string stateName)
        {
            Play(stateName, -1, 0f);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_State = stateName;
            m_StateTime = normalizedTime;
            foreach (AnimationEvent e in events)
            {
                if (e.state != stateName)
                {
                    continue;
                }
                foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
                {
                    if (Engine.FindMethod(mb.GetType(), e.functionName, 0) != null)
                    {
                        m_Pending.Add(Engine.AddInvoke(mb, e.functionName, e.time, -1f));
                    }
                }
            }
        }

        // The engine's call when the Animator starts running (enters the default state) or stops
        // (the events still to come are dropped).
        internal void Run(bool running)
        {
            foreach (Engine.InvokeEntry e in m_Pending)
            {
                Engine.invokes.Remove(e);
            }
            m_Pending.Clear();
            if (running && !string.IsNullOrEmpty(entryState))
            {
                Play(entryState);
            }
        }

        // Samples the current state deltaTime further (clips have no length here: 1 s).
        public void Update(float deltaTime)
        {
            m_StateTime += deltaTime;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(m_State, m_StateTime);
        }

        public void SetBool(string name, bool value) { m_Parameters[name] = value; }
        public void SetInteger(string name, int value) { m_Parameters[name] = value; }
        public void SetFloat(string name, float value) { m_Parameters[name] = value; }
        public void SetTrigger(string name) { m_Parameters[name] = true; }
        public void ResetTrigger(string name) { m_Parameters[name] = false; }
        public bool GetBool(string name) { return m_Parameters.ContainsKey(name) && (bool)m_Parameters[name]; }
        public int GetInteger(string name) { return m_Parameters.ContainsKey(name) ? (int)m_Parameters[name] : 0; }
        public float GetFloat(string name) { return m_Parameters.ContainsKey(name) ? (float)m_Parameters[name] : 0f; }
    }

    public sealed class ParticleSystem : Component
    {
        private bool m_Playing;

        public bool isPlaying { get { return m_Playing; } }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem p in Affected(withChildren))
            {
                p.m_Playing = true;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem p in Affected(withChildren))
            {
                p.m_Playing = false;
            }
        }

        public void Clear(bool withChildren = true)
        {
            // No particles exist to clear; playing state is unchanged, as in Unity.
        }

        private ParticleSystem[] Affected(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
        }
    }

    public sealed class Camera : Behaviour
    {
        [SerializeField]
        private float m_Depth;
        [SerializeField]
        private float m_OrthographicSize = 1f;
        [SerializeField]
        private bool m_Orthographic = true;
        [SerializeField]
        private int m_CullingMask = -1;

        public float depth { get { return m_Depth; } set { m_Depth = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // The first active enabled camera tagged MainCamera, else the first active enabled one.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (GameObject go in Engine.sceneObjects)
                {
                    Camera c = go.activeInHierarchy ? go.GetComponent<Camera>() : null;
                    if (c != null && c.enabled)
                    {
                        if (go.CompareTag("MainCamera"))
                        {
                            return c;
                        }
                        if (first == null)
                        {
                            first = c;
                        }
                    }
                }
                return first;
            }
        }

        // Every camera projects orthographically: orthographicSize world units from the centre to the
        // top edge of the screen.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            float halfH = Screen.height / 2f;
            float halfW = Screen.width / 2f;
            return new Vector3(halfW + d.x / (m_OrthographicSize * aspect) * halfW, halfH + d.y / m_OrthographicSize * halfH, d.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfH = Screen.height / 2f;
            float halfW = Screen.width / 2f;
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - halfW) / halfW * m_OrthographicSize * aspect, c.y + (position.y - halfH) / halfH * m_OrthographicSize, c.z + position.z);
        }
    }

    public class Material : Object
    {
        [SerializeField]
        private int m_RenderQueue = 3000;

        public Material(Material source)
        {
            name = source.name;
            m_RenderQueue = source.m_RenderQueue;
        }

        internal Material(string name)
        {
            this.name = name;
        }

        public int renderQueue { get { return m_RenderQueue; } set { m_RenderQueue = value; } }
    }

    public class Renderer : Component
    {
        [SerializeField]
        private bool m_Enabled = true;
        [SerializeField]
        private Material m_SharedMaterial;
        private Material m_Instance;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public Material sharedMaterial { get { return m_SharedMaterial; } set { m_SharedMaterial = value; m_Instance = null; } }

        // As in Unity, reading material makes the renderer's own copy of the shared one.
        public Material material
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = m_SharedMaterial != null ? new Material(m_SharedMaterial) : new Material("Default-Material");
                    m_Instance.name += " (Instance)";
                    m_SharedMaterial = m_Instance;
                }
                return m_Instance;
            }
            set
            {
                m_SharedMaterial = value;
                m_Instance = value;
            }
        }
    }

    public class Texture : Object
    {
        private readonly int m_Width;
        private readonly int m_Height;

        internal Texture(string name, int width, int height)
        {
            this.name = name;
            m_Width = width;
            m_Height = height;
        }

        public int width { get { return m_Width; } }
        public int height { get { return m_Height; } }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) : base("", width, height)
        {
        }
    }

    public class Collider : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }

    public sealed class BoxCollider : Collider
    {
        [SerializeField]
        private Vector3 m_Center = Vector3.zero;
        [SerializeField]
        private Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }
    }
}
