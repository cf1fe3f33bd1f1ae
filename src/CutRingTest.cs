/*
 * Builds a test mesh once at start-up and assigns it to this object's MeshFilter. A nine-point
 * outline and a line from leftUp to rightUp go to FillCloseGraphicsWithTriangles.CutTriangleEdge,
 * which fills out2. CombineTriangleEdge then combines out2 with three extra points into
 * fillcoords2, and RenderMesh.BulidMesh builds the mesh from fillcoords2. The calls must keep this
 * order, because out2 and fillcoords2 start empty and are only filled by the earlier call.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 边裁剪以后的测试类
/// </summary>
public class CutRingTest : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        MeshFilter meshFilter = GetComponent<MeshFilter>();
        Mesh mesh = new Mesh();
        //边
        List<int> outline = new List<int>();
        //边的顶点
        List<Vector3> triStripCoords = new List<Vector3>();
        // Each point is written as a Vector2 and becomes a Vector3 with z = 0 through the implicit
        // conversion.
        triStripCoords.Add(new Vector2(0, 0));
        triStripCoords.Add(new Vector2(0.5f, 0.5f));
        triStripCoords.Add(new Vector2(1, 0.25f));
        triStripCoords.Add(new Vector2(1.5f, 0.5f));
        triStripCoords.Add(new Vector2(2, 0.5f));
        triStripCoords.Add(new Vector2(1.8f, 0));
        triStripCoords.Add(new Vector2(1.9f, -0.5f));
        triStripCoords.Add(new Vector2(0.6f, -0.5f));
        triStripCoords.Add(new Vector2(0.7f, 0.3f));

        // Both points share y = -0.25, so they form a horizontal line across the outline's y range
        // of -0.5 to 0.5.
        Vector3 leftUp = new Vector3(-1, -0.25f);
        Vector3 rightUp = new Vector3(2.3f, -0.25f);

        List<Vector3> inner = new List<Vector3>();
        List<Vector3> out2 = new List<Vector3>();
   
        List<Vector3> fillcoords = new List<Vector3>();
        List<Vector3> fillcoords2 = new List<Vector3>();
        fillcoords.Add(new Vector2(-0.5f, -0.25f));
        fillcoords.Add(new Vector2(0, -0.5f));
        fillcoords.Add(new Vector2(2, -0.8f));

        FillCloseGraphicsWithTriangles.CutTriangleEdge(triStripCoords, leftUp, rightUp, inner, out2, false);
        FillCloseGraphicsWithTriangles.CombineTriangleEdge(out2, fillcoords, fillcoords2, true);
        // outline is passed to BulidMesh empty.
        RenderMesh.BulidMesh(mesh, fillcoords2, outline, true, true);

        meshFilter.mesh = mesh;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
