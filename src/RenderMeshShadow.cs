/*
 * Mirrors another mesh onto its own renderer using a private material copy. UpdateMesh copies the
 * vertices, UVs and submesh 0 indices, choosing points, lines or triangles by index count in the
 * same way as RenderMesh. With zero indices no topology is set.
 */
using UnityEngine;

public class RenderMeshShadow : MonoBehaviour {
    
    private Mesh _mesh;
    public Material mat;
    void Start()
    {
        MeshFilter meshFilter = this.gameObject.AddComponent<MeshFilter>();
        MeshRenderer renderer = this.gameObject.AddComponent<MeshRenderer>();
        _mesh = new Mesh();
        meshFilter.mesh = _mesh;

        // Private material copy, destroyed again in OnDestroy.
        renderer.material = mat = Instantiate(mat) as Material;
    }

    void OnDestroy()
    {
        Destroy(mat);
    }

    public void UpdateMesh(Mesh mesh)
    {
        _mesh.Clear(false);
        _mesh.vertices = mesh.vertices;
        _mesh.uv = mesh.uv;
        int[] indices = mesh.GetIndices(0);
        if (indices.Length == 1)
        {
            _mesh.SetIndices(indices, MeshTopology.Points, 0);
        }
        else if (indices.Length == 2)
        {
            _mesh.SetIndices(indices, MeshTopology.Lines, 0);
        }
        else if (indices.Length >= 3)
        {
            _mesh.SetIndices(indices, MeshTopology.Triangles, 0);
        }
    }
}
