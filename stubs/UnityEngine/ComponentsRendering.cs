// Stand-in for UnityEngine's rendering types (renderers, Material, Shader, textures, Sprite, Mesh, Light, Camera, ParticleSystem, RenderSettings): keeps what the game sets and gives it back; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    [System.Flags]
    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1,
        DepthNormals = 2,
        MotionVectors = 4
    }

    public enum FogMode
    {
        Linear = 1,
        Exponential = 2,
        ExponentialSquared = 3
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, int> s_ids = new Dictionary<string, int>();

        // Each distinct name gets its own id for the run, as in Unity.
        public static int PropertyToID(string name)
        {
            lock (s_ids)
            {
                int id;
                if (!s_ids.TryGetValue(name, out id))
                {
                    id = s_ids.Count + 1;
                    s_ids[name] = id;
                }
                return id;
            }
        }
    }

    public class Material : Object
    {
        // Every property is kept under its Shader.PropertyToID id, so a name and its id reach the same value.
        [System.NonSerialized]
        private Dictionary<int, object> m_properties = new Dictionary<int, object>();

        public Shader shader { get; set; }

        public Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            if (source != null)
            {
                shader = source.shader;
                name = source.name;
                m_properties = new Dictionary<int, object>(source.m_properties);
            }
        }

        private T Get<T>(int id)
        {
            object value;
            return m_properties.TryGetValue(id, out value) && value is T ? (T)value : default(T);
        }

        public bool HasProperty(string name)
        {
            return HasProperty(Shader.PropertyToID(name));
        }

        // The stand-in has no shader source: a property exists once something has been set on it.
        public bool HasProperty(int nameID)
        {
            return m_properties.ContainsKey(nameID);
        }

        public void SetFloat(string name, float value)
        {
            SetFloat(Shader.PropertyToID(name), value);
        }

        public void SetFloat(int nameID, float value)
        {
            m_properties[nameID] = value;
        }

        public float GetFloat(string name)
        {
            return GetFloat(Shader.PropertyToID(name));
        }

        public float GetFloat(int nameID)
        {
            return Get<float>(nameID);
        }

        public void SetTexture(string name, Texture value)
        {
            SetTexture(Shader.PropertyToID(name), value);
        }

        public void SetTexture(int nameID, Texture value)
        {
            m_properties[nameID] = value;
        }

    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        private Color32[] m_pixels;

        public Texture2D()
        {
            m_pixels = new Color32[0];
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            m_pixels = new Color32[width * height];
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])m_pixels.Clone();
        }

        // Nearest pixel to the normalized coordinates (u, v), wrapping like a repeating texture.
        public Color GetPixelBilinear(float u, float v)
        {
            if (width <= 0 || height <= 0 || m_pixels.Length < width * height)
            {
                return new Color(0f, 0f, 0f, 0f);
            }
            // Unity's GetPixelBilinear blends the four pixels around the point, but this picks one
            // pixel, so values between pixel centres differ. For example, with width 4 and u =
            // -0.1, FloorToInt(-0.4) is -1, and ((-1 % 4) + 4) % 4 gives column 3, the last one.
            int x = ((Mathf.FloorToInt(u * width) % width) + width) % width;
            int y = ((Mathf.FloorToInt(v * height) % height) + height) % height;
            return m_pixels[y * width + x];
        }
    }

    public class Sprite : Object
    {
        public Rect rect { get; set; }
    }

    public class Mesh : Object
    {
        /// <summary>
        /// Unity's vertices, triangles and colors getters return a new copy on each read, but these
        /// return the stored array, so writing to its elements changes the mesh itself.
        /// </summary>
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Color[] colors { get; set; } = new Color[0];
        /// <summary>
        /// Unity's Mesh.isReadable is read-only, but here it can be set.
        /// </summary>
        public bool isReadable { get; set; } = true;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        public Mesh mesh
        {
            // Unity's MeshFilter.mesh gives the filter its own copy of the shared mesh on first
            // read, but here both properties are one and the same mesh.
            get { return sharedMesh; }
            set { sharedMesh = value; }
        }
    }

    public class Renderer : Component
    {
        private Material m_sharedMaterial;
        private bool m_materialInstanced;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get
            {
                return m_sharedMaterial;
            }
            set
            {
                m_sharedMaterial = value;
                m_materialInstanced = false;
            }
        }

        // The first read gives the renderer its own copy of the shared material, as Unity does.
        public Material material
        {
            get
            {
                if (!m_materialInstanced)
                {
                    m_sharedMaterial = m_sharedMaterial != null ? new Material(m_sharedMaterial) : new Material();
                    m_materialInstanced = true;
                }
                return m_sharedMaterial;
            }
            set
            {
                m_sharedMaterial = value;
                m_materialInstanced = true;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
        public Color color { get; set; } = Color.white;
        public float spotAngle { get; set; } = 30f;
        public float range { get; set; } = 10f;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public DepthTextureMode depthTextureMode { get; set; }

        // The first enabled camera tagged "MainCamera", or null.
        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.isActiveAndEnabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        // A plain perspective projection onto a screen of Screen.width x Screen.height pixels;
        // z is the distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float w = Screen.width;
            float h = Screen.height;
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            if (Mathf.Approximately(local.z, 0f) || h <= 0f || tan <= 0f)
            {
                return new Vector3(w * 0.5f, h * 0.5f, local.z);
            }
            float aspect = w / h;
            float x = (local.x / (local.z * tan * aspect) + 1f) * 0.5f * w;
            float y = (local.y / (local.z * tan) + 1f) * 0.5f * h;
            return new Vector3(x, y, local.z);
        }
    }

    public static class RenderSettings
    {
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static Color fogColor { get; set; } = Color.gray;
        public static float fogDensity { get; set; } = 0.01f;
    }

    public class ParticleSystem : Component
    {
        private bool m_isPlaying;
        private bool m_loop = true;
        private float m_duration = 5f;
        private bool m_emissionEnabled = true;

        public bool isPlaying
        {
            // This stays true until Stop is called. In Unity a system that does not loop stops
            // playing by itself once its duration and particle lifetimes run out, but no time
            // passes here.
            get { return m_isPlaying; }
        }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            SetPlaying(true, withChildren);
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            SetPlaying(false, withChildren);
        }

        private void SetPlaying(bool playing, bool withChildren)
        {
            m_isPlaying = playing;
            if (withChildren)
            {
                foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>(true))
                {
                    child.m_isPlaying = playing;
                }
            }
        }

        // Like Unity's modules, these structs read and write the particle system they came from.
        public struct MainModule
        {
            private readonly ParticleSystem m_system;

            internal MainModule(ParticleSystem system)
            {
                m_system = system;
            }

            public bool loop
            {
                get { return m_system.m_loop; }
                set { m_system.m_loop = value; }
            }

            public float duration
            {
                get { return m_system.m_duration; }
                set { m_system.m_duration = value; }
            }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem m_system;

            internal EmissionModule(ParticleSystem system)
            {
                m_system = system;
            }

            public bool enabled
            {
                get { return m_system.m_emissionEnabled; }
                set { m_system.m_emissionEnabled = value; }
            }
        }
    }
}
