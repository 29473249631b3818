// Stand-in for UnityEngine's Animator, Camera, materials, meshes, renderers and CanvasGroup (nothing is drawn).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        string state = "";
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void Play(string stateName) => state = stateName;
        /// <summary>
        /// The layerIndex is ignored, and a state set by Play shows at once. Unity reports the
        /// given layer and shows a Play only after the animator next updates.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = state };
        /// <summary>For the host's print: the state played last and the flags that are on.</summary>
        public string playedState => state;
        public IEnumerable<string> flagsOn => bools.Where(b => b.Value).Select(b => b.Key);
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        /// <summary>
        /// This compares the whole string only. Unity's IsName also matches the name prefixed with
        /// its layer.
        /// </summary>
        public bool IsName(string name) => state == name;
    }

    public class Shader : Object
    {
        /// <summary>
        /// This always returns a new shader with the asked name, whereas Unity returns null for a
        /// shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public int renderQueue = 2000;
        public Material(Shader shader) { name = shader.name; }
        public Material(Material source) { name = source.name; color = source.color; renderQueue = source.renderQueue; }
    }

    public class Renderer : Component
    {
        public Material material;
        public bool enabled = true;
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0], m_Normals = new Vector3[0];
        public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set => m_Vertices = (Vector3[])value.Clone(); }
        /// <summary>
        /// Normals are read-only here and filled only by RecalculateNormals, while Unity's normals
        /// can also be assigned.
        /// </summary>
        public Vector3[] normals => (Vector3[])m_Normals.Clone();
        public int[] triangles = new int[0];
        public void RecalculateNormals()
        {
            m_Normals = new Vector3[m_Vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
                var n = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
                m_Normals[a] += n; m_Normals[b] += n; m_Normals[c] += n;
            }
            for (int i = 0; i < m_Normals.Length; i++) m_Normals[i] = m_Normals[i].normalized;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public class Camera : Behaviour
    {
        public enum StereoscopicEye { Left, Right }
        public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f;
        public bool orthographic;
        float m_Aspect;
        public float aspect { get => m_Aspect > 0f ? m_Aspect : (float)pixelWidth / pixelHeight; set => m_Aspect = value; }
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main => Engine.Active().Where(g => g.tag == "MainCamera").SelectMany(g => g.components).OfType<Camera>().FirstOrDefault(c => c.enabled);

        public Matrix4x4 projectionMatrix
        {
            get
            {
                var m = Matrix4x4.zero;
                float depth = farClipPlane - nearClipPlane;
                if (orthographic)
                {
                    m[0, 0] = 1f / (orthographicSize * aspect); m[1, 1] = 1f / orthographicSize;
                    m[2, 2] = -2f / depth; m[2, 3] = -(farClipPlane + nearClipPlane) / depth; m[3, 3] = 1f;
                }
                else
                {
                    float f = 1f / Mathf.Tan(0.5f * fieldOfView * Mathf.Deg2Rad);
                    m[0, 0] = f / aspect; m[1, 1] = f;
                    m[2, 2] = -(farClipPlane + nearClipPlane) / depth; m[2, 3] = -2f * farClipPlane * nearClipPlane / depth; m[3, 2] = -1f;
                }
                return m;
            }
        }

        /// <summary>This stand-in renders no headset: either eye sees the camera's own projection.</summary>
        public Matrix4x4 GetStereoProjectionMatrix(StereoscopicEye eye) => projectionMatrix;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var m = projectionMatrix;
            float w = orthographic ? 1f : v.z;
            return new Vector3((m[0, 0] * v.x / w + 1f) * 0.5f * pixelWidth, (m[1, 1] * v.y / w + 1f) * 0.5f * pixelHeight, v.z);
        }
    }
}
