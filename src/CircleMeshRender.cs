using System.Collections.Generic;
using UnityEngine;

public class CircleMeshRender : MonoBehaviour
{
    public float InnerCircleSize = 1;
    public float OutterCircleSize = 2;
    public int CircleLevels = 20;

    private MeshRenderer _meshRender;
    private MeshFilter _meshFilter;

    private void Start()
    {
        _meshRender = GetComponent<MeshRenderer>();
        _meshFilter = GetComponent<MeshFilter>();

        CreateMesh();
    }

    private void CreateMesh()
    {
        var mesh = new Mesh();

        List<Vector3> vertices = new List<Vector3>();
        List<Vector2> uv = new List<Vector2>();
        List<int> triangles = new List<int>();

        float angle = 0;
        // Angular step in degrees between samples; with 20 levels each step is 18°.
        float increment = 360f / CircleLevels;

        for (int i = 0; i < CircleLevels; i++)
        {
            var sin = Mathf.Sin(angle * Mathf.Deg2Rad);
            var cos = Mathf.Cos(angle * Mathf.Deg2Rad);

            Vector3 innerVertex = new Vector3(cos * InnerCircleSize, sin * InnerCircleSize, 0);
            Vector3 outterVertex = new Vector3(cos * OutterCircleSize, sin * OutterCircleSize, 0);

            // Vertices are interleaved: the inner vertex of step i sits at index 2i and the outer
            // at 2i+1, which the triangle indices rely on.
            vertices.Add(innerVertex);
            vertices.Add(outterVertex);

            // The implicit Vector3-to-Vector2 conversion drops z, so UVs equal the x,y positions.
            uv.Add(innerVertex);
            uv.Add(outterVertex);

            angle += increment;
        }

        for (int i = 0; i < CircleLevels; i++)
        {
            // Wraps the last step back to the first, closing the ring; with 20 levels, i=19 gives
            // next=0.
            int next = (i + 1) % CircleLevels;

            // Two triangles form the quad between step i and step next.
            triangles.Add(i * 2); triangles.Add(next * 2 + 1); triangles.Add(i * 2 + 1);
            triangles.Add(i * 2); triangles.Add(next * 2); triangles.Add(next * 2 + 1);
        }

        mesh.SetVertices(vertices);
        mesh.SetUVs(0, uv);
        mesh.SetTriangles(triangles.ToArray(), 0);

        _meshFilter.mesh = mesh;
    }

    private void Update()
    {
        
    }
}
