/*
 * Builds and keeps a polygon mesh from an ordered list of outline points. The Initial methods
 * append points in a fixed shape, a randomly sized circle or a noise-shaped circle, then call
 * UpdateMesh, which rebuilds the mesh through BulidMesh, refreshes the bounding box and copies the
 * result to the shadow. Vertices, _triangles, _mesh and the _minPos/_maxPos box are shared state
 * that UpdateMesh keeps in step, so IsInBound is only correct after the latest UpdateMesh. _mesh
 * is created in Start, so any build must come after Start has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class RenderMesh : MonoBehaviour {
    /// <summary>
    /// Index list reused between rebuilds and filled by the helper calls in BulidMesh.
    /// </summary>
    private List<int> _triangles = new List<int>();

	[HideInInspector]
    public List<Vector3> Vertices = new List<Vector3>();

    public RenderMeshShadow shadow;
    private Mesh _mesh;
    public Material mat;

    /// <summary>
    /// Bounding box of Vertices, written by UpdateMesh and read by IsInBound so it can reject
    /// points before the polygon test.
    /// </summary>
    [HideInInspector]
    public Vector3 _minPos = Vector3.zero;

    [HideInInspector]
    public Vector3 _maxPos = Vector3.zero;

    void Start () {
        MeshFilter meshFilter = this.gameObject.AddComponent<MeshFilter>();
        MeshRenderer renderer = this.gameObject.AddComponent<MeshRenderer>();
        _mesh = new Mesh();
        meshFilter.mesh = _mesh;

        // Renders with a private copy of mat, so changes to it stay off the shared asset;
        // OnDestroy destroys this copy.
        renderer.material =mat= Instantiate(mat) as Material;
	}

    void OnDestroy()
    {
        Destroy(mat);
    }

	public void Initial(Vector2 p)
    {

        // Appends nine fixed outline points at scale 1 around p, keeping any points already in
        // Vertices; z is 0 because each Vector2 becomes a Vector3.
        float s = 1;
        Vertices.Add(new Vector2(0, 0) * s + p);
        Vertices.Add(new Vector2(0.5f, 0.5f) * s + p);
        Vertices.Add(new Vector2(1f, 0.25f) * s + p);
        Vertices.Add(new Vector2(1.5f, 0.5f) * s + p);
  
        Vertices.Add(new Vector2(2f, 0.5f) * s + p);
        Vertices.Add(new Vector2(1.8f, 0f) * s + p);
        Vertices.Add(new Vector2(1.9f, -0.5f) * s + p);
        Vertices.Add(new Vector2(0.6f, -0.5f) * s + p);
        Vertices.Add(new Vector2(0.7f, 0.3f) * s + p);

        UpdateMesh(true,true);
    }
    public void Initial(Vector2 p, Vector2 scaleRange,int pointCount)
    {
        
        // Angle step between points; angle decreases, so the outline runs clockwise. With
        // pointCount 4 the directions are (1,0), (0,-1), (-1,0), (0,1), each times its own random
        // radius. With pointCount 0 the loop does not run and no points are added.
        float  eulerAge =  2 * Mathf.PI/ pointCount;
        float angle = 0;
        Vector2 normalizedPos = Vector2.zero;
        for (int i = 0; i < pointCount; i++)
        {
            float scale = Random.Range(scaleRange.x, scaleRange.y);
            normalizedPos.x = Mathf.Cos(angle);
            normalizedPos.y = Mathf.Sin(angle);
            Vertices.Add(normalizedPos*scale + p);
            angle -= eulerAge;
        }
        
        UpdateMesh(true, true);
    }

    /// <summary>
    /// Returns the fractional part of a value mixed from x and y, so the result lies in [0,1) and
    /// the same inputs always give the same value.
    /// </summary>
    float Rand(float x, float y)
    {
        float state = 0;
        float f = 0;

        state = x * 12.9898f + y * 78.233f;
        f = Mathf.Floor(state);

        state = (Mathf.Abs(state - f - 0.5f) * 2 - 1) * 43758.547f;
        return state - Mathf.Floor(state);
    }

    /// <summary>
    /// Value noise: Rand values at the four surrounding integer corners are blended with smoothstep
    /// weights 3t²-2t³. For example t = 0.5 gives 0.25*(3-1) = 0.5 and t = 0.25 gives 0.0625*2.5 ≈
    /// 0.156. The result stays between the corner values and changes smoothly across cell edges.
    /// </summary>
    float Noise2D(Vector2 tex)
    {
        Vector2 iTex = new Vector2(Mathf.Floor(tex.x), Mathf.Floor(tex.y));
        Vector2 fTex = tex - iTex;
        
        Vector2 sampleTex = new Vector2(fTex.x * fTex.x * (3.0f - 2.0f * fTex.x), fTex.y * fTex.y * (3.0f - 2.0f * fTex.y));

        return Mathf.Lerp(Mathf.Lerp(Rand(iTex.x, iTex.y), Rand(iTex.x + 1.0f, iTex.y), sampleTex.x), Mathf.Lerp(Rand(iTex.x, iTex.y + 1.0f), Rand(iTex.x + 1.0f, iTex.y + 1.0f), sampleTex.x), sampleTex.y);
    }
    public void Initial2(Vector2 p, Vector2 scaleRange, int pointCount, int changeRate)
    {
        float eulerAge = 2 * Mathf.PI / pointCount;
        float angle = 0;
        Vector2 normalizedPos = Vector2.zero;

        // Integer division turns changeRate into points per noise offset: pointCount 60 with
        // changeRate 4 gives 15, so a new random offset is drawn on every 15th point. A result of
        // 0 draws a new offset for every point, and a changeRate of 0 throws
        // DivideByZeroException.
        changeRate = (pointCount / changeRate);

        Vector2 noiseOffset = Random.insideUnitCircle* scaleRange.y;
        int noiseCount = 0;
        for (int i = 0; i < pointCount; i++)
        {
            noiseCount++;
            if (noiseCount>= changeRate)
            {
                noiseOffset = Random.insideUnitCircle * scaleRange.y;
                noiseCount = 0;
            }
            
            normalizedPos.x = Mathf.Cos(angle);
            normalizedPos.y = Mathf.Sin(angle);

            // Samples noise at the point's position on the unit circle shifted by p and the
            // offset, then maps that value to a radius between scaleRange.x and scaleRange.y.
            float noise = Noise2D( normalizedPos+p+noiseOffset);
            
            float scale = Mathf.Lerp(scaleRange.x, scaleRange.y,noise);
            Vertices.Add(normalizedPos * scale + p);
            angle -= eulerAge;
        }

        UpdateMesh(true, true);
    }


    /// <summary>
    /// 获取中心坐标
    /// </summary>
    /// <returns></returns>
    public Vector3 GetCenterPositon()
    {
        // Mean of all vertices; for example (0,0), (2,0), (2,2), (0,2) give (1,1). An empty list
        // gives the origin.
        if (Vertices.Count>0)
        {
            Vector3 centerPos = Vector3.zero;
            for (int i = 0; i < Vertices.Count; i++)
            {
                centerPos += Vertices[i];
            }
            
            return centerPos/ Vertices.Count;
        }
        return Vector3.zero;
    }

    public bool IsInBound(Vector3 pos)
    {
        // Cheap x/y box check before the polygon test; the box comes from the last UpdateMesh.
        if (pos.x < _minPos.x || pos.y < _minPos.y || pos.x>_maxPos.x|| pos.y > _maxPos.y)
            return false;
       return FillCloseGraphicsWithTriangles.IsPointInPolygon(pos, Vertices);
    }

    /// <summary>
    /// Writes the vertices into mesh and picks the topology from the index count the helper
    /// produced: 1 index as a point, 2 as a line, 3 or more as triangles. With 0 indices the mesh
    /// is left cleared, holding vertices but no indices.
    /// </summary>
    public static void BulidMesh(Mesh mesh, List<Vector3> vertices, List<int>  triangles, bool isFill, bool isclose)
    {
        if (isFill)//填充
        {
            FillCloseGraphicsWithTriangles.FillTriangleEdge(vertices, triangles, false);
            mesh.Clear(false);
            mesh.SetVertices(vertices);
            // Vertex positions are reused as UV coordinates.
            mesh.SetUVs(0, vertices);
            if (triangles.Count == 1)
            {
                mesh.SetIndices(triangles.ToArray(), MeshTopology.Points, 0);
            }
            else if (triangles.Count == 2)
            {
                mesh.SetIndices(triangles.ToArray(), MeshTopology.Lines, 0);
            }
            else if(triangles.Count >= 3)
            {
                mesh.SetIndices(triangles.ToArray(), MeshTopology.Triangles, 0);
            }
        }
        else
        {
            // In outline mode the mesh is rebuilt as lines only when TriangleEdge returns true;
            // otherwise it keeps its previous contents.
            if (FillCloseGraphicsWithTriangles.TriangleEdge(vertices, triangles, isclose))
            {
                mesh.Clear(false);
                mesh.SetVertices(vertices);
                mesh.SetIndices(triangles.ToArray(), MeshTopology.Lines, 0);
            }
        }
    }

    public void UpdateMesh(bool isFill, bool isclose)
    {
        // Emptied first so indices from the previous build do not carry into this one.
        _triangles.Clear();
        BulidMesh(_mesh, Vertices, _triangles, isFill, isclose);

        FillCloseGraphicsWithTriangles.GetBoundBox(Vertices,ref _minPos, ref _maxPos);

        // Copies the new mesh to the shadow, so shadow must be assigned before any build.
        shadow.UpdateMesh(_mesh);
        
    }
}
