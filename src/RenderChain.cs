/*
 * Builds and draws a trail as a mesh. AddPoint turns each new point into triangles through
 * InsertTriangleEdge and grows a 2D bounding box, UpdateMesh uploads the result and ClearPoints
 * empties it. GetEdges returns the live point list, which CubePlayer reads and edits.
 */
using UnityEngine;
using System.Collections.Generic;

public class RenderChain : MonoBehaviour {

	private Mesh _mesh;
	[HideInInspector]
	public Vector3 _minPos = Vector3.zero;
	/// <summary>
	/// The box starts at the origin and ClearPoints never resets it, so it covers the origin and
	/// every point added so far.
	/// </summary>
	[HideInInspector]
	public Vector3 _maxPos = Vector3.zero;
	private List<int> _triangles = new List<int>();
	private List<Vector2> _uvs = new List<Vector2>();
	private List<Vector3> _vertices = new List<Vector3>();
	private List<Vector3> _expandVertices = new List<Vector3>();
	private bool _canUpdate = false;
	private bool _isDirty = false;

	public Material mat;
	public Material matCut;

	void Start () {
		MeshFilter mf = gameObject.AddComponent<MeshFilter>();
		MeshRenderer mr = gameObject.AddComponent<MeshRenderer>();

		_mesh = new Mesh();
		mf.mesh = _mesh;

		// A per-object copy so colour changes stay on this trail; OnDestroy frees it.
		mat = Instantiate(mat) as Material;
		// One submesh and two materials: Unity draws the last submesh again with the extra
		// material, so both draw the same triangles.
		mr.materials = new Material[]{matCut, mat};
	}

	void OnDestroy()
	{
		Destroy(mat);
	}

	public bool IsInBoundRange(RenderChain other)
	{
		// Overlap of x/y boxes with z ignored; touching edges count as overlapping.
		if (_maxPos.x < other._minPos.x
			|| _maxPos.y < other._minPos.y
			|| _minPos.x > other._maxPos.x
			|| _minPos.y > other._maxPos.y)
		{
			return false;
		}
		return true;
	}

	public List<Vector3> GetEdges()
	{
		return _vertices;
	}

	public void ClockwiseEdges()
	{
		FillCloseGraphicsWithTriangles.OptimizeTriangleEdge(_vertices);
		FillCloseGraphicsWithTriangles.ForceTriangleEdgeClockwise(_vertices);
	}

	public void ClearPoints()
	{
		// Does nothing unless AddPoint has run since the last clear.
		if (_isDirty)
		{
			_uvs.Clear();
			_vertices.Clear();
			_triangles.Clear();
			_expandVertices.Clear();
			_canUpdate = false;
			_mesh.Clear();
			_isDirty = false;
		}
	}

	public bool HasEnoughPoints()
	{
		return _vertices.Count >= 2;
	}
	
	public bool AddPoint(Vector3 pos)
	{
		// 0.13 is passed as the trail width, and the result decides whether UpdateMesh may
		// rebuild.
		_canUpdate = FillCloseGraphicsWithTriangles.InsertTriangleEdge(pos, 0.13f, _vertices, _expandVertices, _uvs, _triangles);
		
		_isDirty = true;
		if (_minPos.x > pos.x)
		{
			_minPos.x = pos.x;
		}

		if (_maxPos.x < pos.x)
		{
			_maxPos.x = pos.x;
		}

		if (_minPos.y > pos.y)
		{
			_minPos.y = pos.y;
		}

		if (_maxPos.y < pos.y)
		{
			_maxPos.y = pos.y;
		}
		return _canUpdate;
	}

	public static void BulidMesh(Mesh mesh, List<Vector3> vertices, List<Vector2> uvs, List<int> triangles)
	{
		mesh.Clear(false);
		mesh.SetVertices(vertices);
		mesh.SetUVs(0, uvs);
		mesh.SetIndices(triangles.ToArray(), MeshTopology.Triangles, 0);
	}
	
	public void UpdateMesh()
	{
		if (_canUpdate)
		{
			BulidMesh(_mesh, _expandVertices, _uvs, _triangles);
		}
	}
}
