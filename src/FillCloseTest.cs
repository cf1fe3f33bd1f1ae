/*
 * Builds a mesh once at start-up from a fixed nine-point outline and assigns it to this object's
 * MeshFilter. IsDrawFill is passed on to RenderMesh.BulidMesh.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 多边形边填充测试类
/// </summary>
public class FillCloseTest : MonoBehaviour
{
    /// <summary>
    /// Read only in Start, so changing it at runtime does not rebuild the mesh.
    /// </summary>
    public bool IsDrawFill = true;

    // Use this for initialization
    void Start()
    {
        MeshFilter meshFilter = GetComponent<MeshFilter>();
        Mesh mesh = new Mesh();
        //边
        List<int> outline = new List<int>();
        //边的顶点
        List<Vector3> triStripCoords = new List<Vector3>();
        triStripCoords.Add(new Vector2(0, 0));
        triStripCoords.Add(new Vector2(0.5f, 0.5f));
        triStripCoords.Add(new Vector2(1, 0.25f));
        triStripCoords.Add(new Vector2(1.5f, 0.5f));
        triStripCoords.Add(new Vector2(2, 0.5f));
        triStripCoords.Add(new Vector2(1.8f, 0));
        triStripCoords.Add(new Vector2(1.9f, -0.5f));
        triStripCoords.Add(new Vector2(0.6f, -0.5f));
        triStripCoords.Add(new Vector2(0.7f, 0.3f));
        // The mesh gets these vertices before BulidMesh receives the same list.
        mesh.SetVertices(triStripCoords);
        RenderMesh.BulidMesh(mesh, triStripCoords, outline, IsDrawFill, true);

        meshFilter.mesh = mesh;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
