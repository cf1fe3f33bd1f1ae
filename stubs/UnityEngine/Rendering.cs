// Stand-in for the Unity engine: meshes, materials, renderers, textures, text and the camera.
// They keep what is set; nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum MeshTopology { Triangles = 0, Lines = 3, Points = 5 }

    public class Mesh : Object
    {
        private List<Vector3> _vertices = new List<Vector3>();
        private List<Vector2> _uv = new List<Vector2>();
        private int[] _indices = new int[0];
        private MeshTopology _topology;

        public Vector3[] vertices { get => _vertices.ToArray(); set => _vertices = value.ToList(); }
        public Vector2[] uv { get => _uv.ToArray(); set => _uv = value.ToList(); }
        /// <summary>
        /// This stub returns the stored indices for any topology, so a Lines mesh yields its line
        /// pairs; Unity returns triangles only for triangle submeshes.
        /// </summary>
        public int[] triangles => (int[])_indices.Clone();

        public void Clear(bool keepVertexLayout = true)
        {
            _vertices.Clear();
            _uv.Clear();
            _indices = new int[0];
        }

        public void SetVertices(List<Vector3> inVertices) => _vertices = inVertices.ToList();
        public void SetUVs(int channel, List<Vector2> uvs) => _uv = uvs.ToList();
        public void SetUVs(int channel, List<Vector3> uvs) => _uv = uvs.Select(v => (Vector2)v).ToList();
        public void SetTriangles(int[] triangles, int submesh) => SetIndices(triangles, MeshTopology.Triangles, submesh);
        public MeshTopology GetTopology(int submesh) => _topology;
        public int[] GetIndices(int submesh) => (int[])_indices.Clone();

        /// <summary>
        /// This stub ignores submesh, and one index list and topology serve every submesh, unlike
        /// Unity.
        /// </summary>
        public void SetIndices(int[] indices, MeshTopology topology, int submesh)
        {
            _indices = (int[])indices.Clone();
            _topology = topology;
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();
        public Material() { }
        public Material(Material source) { name = source.name; _properties = new Dictionary<string, object>(source._properties); }
        public void SetColor(string name, Color value) => _properties[name] = value;
        public void SetTexture(string name, Texture2D value) => _properties[name] = value;
    }

    public class Texture2D : Object
    {
        private readonly Color[] _pixels;
        private readonly int _width;
        public Texture2D(int width, int height) { _width = width; _pixels = new Color[width * height]; }
        public Color GetPixel(int x, int y) => _pixels[y * _width + x];
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = new Material[1];
        /// <summary>
        /// Unity's getter returns a copy made for this renderer, while this stub returns the shared
        /// entry itself.
        /// </summary>
        public Material material { get => materials[0]; set => materials = new[] { value }; }
        public Material sharedMaterial => materials[0];
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text;
        public Color color;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect = 1;
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
        public Color color;
    }

    public class Image : MonoBehaviour
    {
        public float fillAmount = 1;
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }

    public class Button : MonoBehaviour { }
}
