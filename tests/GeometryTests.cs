/*
 * Checks the geometry scripts by what they produce. Scene tests build an object with Scenes.Make,
 * add the script, run frames with Step and read back the mesh, transform or text. The other tests
 * call the FillCloseGraphicsWithTriangles and Hexagon helpers directly.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class GeometryTests : World
{
	[Fact]
	public void FillCloseTestFillsTheShapeOrDrawsItsOutline()
	{
		MeshFilter filled = Scenes.Make<MeshFilter>("Filled");
		filled.gameObject.AddComponent<FillCloseTest>();
		MeshFilter outline = Scenes.Make<MeshFilter>("Outline");
		outline.gameObject.AddComponent<FillCloseTest>().IsDrawFill = false;
		Step();

		Assert.Equal(MeshTopology.Triangles, filled.mesh.GetTopology(0));
		// The outline below has 9 vertices, and a simple polygon of n vertices splits into n - 2
		// triangles, so 7 triangles make 21 indices.
		Assert.Equal(7 * 3, filled.mesh.triangles.Length);
		// The summed triangle area from TrianglesArea must match the shape's surface to 4
		// decimals.
		Assert.Equal(FillCloseGraphicsWithTriangles.PolygonSurface(Shape()), TrianglesArea(filled.mesh), 4);
		Assert.Equal(MeshTopology.Lines, outline.mesh.GetTopology(0));
		// Lines topology keeps one index pair per edge, and the last pair, 8 then 0, closes the
		// outline.
		Assert.Equal(new[] { 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, 8, 8, 0 }, outline.mesh.triangles);
	}

	[Fact]
	public void CutRingTestFillsTheCutOutlineJoinedToTheFill()
	{
		MeshFilter filter = Scenes.Make<MeshFilter>("CutRing");
		filter.gameObject.AddComponent<CutRingTest>();
		Step();

		Vector3[] v = filter.mesh.vertices;
		Vector3[] expected = { new Vector2(1.85f, -0.25f), new Vector2(1.9f, -0.5f), new Vector2(0.6f, -0.5f),
			new Vector2(0.63125f, -0.25f), new Vector2(-0.5f, -0.25f), new Vector2(0, -0.5f), new Vector2(2, -0.8f) };
		Assert.Equal(expected.Length, v.Length);
		for (int i = 0; i < v.Length; i++)
		{
			AssertNear(expected[i], v[i]);
		}
		// The 7 vertices give 7 - 2 = 5 triangles, which is 15 indices.
		Assert.Equal(5 * 3, filter.mesh.triangles.Length);
		Assert.Equal(FillCloseGraphicsWithTriangles.PolygonSurface(new List<Vector3>(v)), TrianglesArea(filter.mesh), 4);
	}

	[Fact]
	public void CircleMeshRenderBuildsARingBetweenTheRadii()
	{
		MeshFilter filter = Scenes.Make<MeshFilter>("Ring");
		filter.gameObject.AddComponent<MeshRenderer>();
		filter.gameObject.AddComponent<CircleMeshRender>().CircleLevels = 12;
		Step();

		Vector3[] v = filter.mesh.vertices;
		// Each of the 12 levels adds an inner and an outer vertex, even indices on radius 1 and
		// odd on radius 2, plus two triangles, 72 indices in all.
		Assert.Equal(12 * 2, v.Length);
		Assert.Equal(12 * 6, filter.mesh.triangles.Length);
		for (int i = 0; i < v.Length; i++)
		{
			Assert.Equal(i % 2 == 0 ? 1 : 2, v[i].magnitude, 4);
		}
		// Twelve sectors of π/6 between radii 1 and 2 give 12 × ½ × (4 − 1) × sin(π/6) = 9. That
		// is under the round ring's 3π because the edges are chords.
		double ring = Mathf.PI * (4 - 1) * Mathf.Sin(Mathf.PI / 6) * 6 / Mathf.PI;
		Assert.Equal(ring, TrianglesArea(filter.mesh), 3);
	}

	[Fact]
	public void RotationTestMovesTurnsLeftAndStaysInTheCircle()
	{
		Scenes.BuildRound();
		RotationTest rotation = Scenes.Make<RotationTest>("Rotation");
		rotation.transform.position = new Vector3(3, 0);
		rotation.cube = new GameObject("Cube");
		rotation.text = Scenes.Make<TextMesh>("Name");
		rotation.IsKeyBoardControl = true;
		Step();
		AssertNear(new Vector3(3.03f, 0), rotation.transform.position);
		Assert.Contains(rotation.text.text, File.ReadAllLines("names.txt"));

		// One frame with the left arrow held turns it anticlockwise, lifting y above 0.
		Input.SetKey(KeyCode.LeftArrow, true);
		Step();
		Assert.True(rotation.transform.position.y > 0);
		Input.SetKey(KeyCode.LeftArrow, false);
		// For 600 more frames it stays within radius 10, with 0.001 slack, and it ends on that
		// rim.
		for (int i = 0; i < 600; i++)
		{
			Step();
			Assert.True(rotation.transform.position.magnitude <= 10.001f);
		}
		Assert.Equal(10, rotation.transform.position.magnitude, 3);
	}

	[Fact]
	public void HexagonCellsGoToTheWorldAndBack()
	{
		Hexagon hexagon = new Hexagon();
		Vector2[] cells = new Vector2[4 * 3];
		hexagon.CreateHexagons(4, 3, cells);
		for (int y = 0; y < 3; y++)
		{
			for (int x = 0; x < 4; x++)
			{
				Vector2 pos = Vector2.zero;
				hexagon.HexCeilToWorldPos(x, y, ref pos);
				Assert.Equal(pos, cells[y * 4 + x]);
				hexagon.WorldPosToHexCeil(pos, out int cellX, out int cellY);
				Assert.Equal((x, y), (cellX, cellY));
				// Points off the centre, towards each corner of the cell, stay in it.
				for (int corner = 0; corner < 6 && x > 0 && y > 0; corner++)
				{
					// Corner 1, at 60°, lies at (0.4, 0.69) from the centre. Cells with x or y
					// equal to 0 skip this loop.
					float angle = corner * Mathf.PI / 3;
					hexagon.WorldPosToHexCeil(pos + new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * 0.8f, out cellX, out cellY);
					Assert.Equal((x, y), (cellX, cellY));
				}
			}
		}
	}

	[Fact]
	public void ConcaveOutlineHasItsNotchesOutside()
	{
		List<Vector3> shape = Shape();
		Assert.True(FillCloseGraphicsWithTriangles.IsPointInPolygon(new Vector2(1.5f, 0.2f), shape));
		Assert.True(FillCloseGraphicsWithTriangles.IsPointInPolygon(new Vector2(0.5f, 0.3f), shape));
		Assert.False(FillCloseGraphicsWithTriangles.IsPointInPolygon(new Vector2(0.4f, 0), shape));
		Assert.False(FillCloseGraphicsWithTriangles.IsPointInPolygon(new Vector2(1, 0.4f), shape));
		Assert.False(FillCloseGraphicsWithTriangles.IsPointInPolygon(new Vector2(1.95f, 0), shape));
	}

	[Fact]
	public void CrossingGivesTheNearestPointAndTheVertexEndingTheEdge()
	{
		List<Vector3> square = new List<Vector3> { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) };
		Vector3 hit = Vector3.zero;
		int index = -1;
		// The left edge, vertex 0 to vertex 1, is the crossing nearest the start, so index is 1
		// and the hit is (0, 0.5).
		Assert.True(FillCloseGraphicsWithTriangles.GetIntersectionPoint(square, new Vector2(-1, 0.5f), new Vector2(2, 0.5f), ref hit, ref index));
		Assert.Equal(1, index);
		AssertNear(new Vector2(0, 0.5f), hit);
		// Heading down, the segment crosses the closing edge from vertex 3 to vertex 0, so the
		// index wraps to 0.
		Assert.True(FillCloseGraphicsWithTriangles.GetIntersectionPoint(square, new Vector2(0.5f, 0.5f), new Vector2(0.5f, -1), ref hit, ref index));
		Assert.Equal(0, index);
		Assert.False(FillCloseGraphicsWithTriangles.GetIntersectionPoint(square, new Vector2(0.2f, 0.2f), new Vector2(0.8f, 0.8f), ref hit, ref index));
	}

	[Fact]
	public void TrailCrossesItselfOnlyWhenTheNewestStepCutsAnEarlierOne()
	{
		List<Vector3> trail = new List<Vector3> { new Vector2(0, 0), new Vector2(2, 0), new Vector2(2, 1), new Vector2(1, 1), new Vector2(1, 0.5f) };
		Vector3 hit = Vector3.zero;
		// The newest step, (1, 1) to (1, 0.5), ends above the first step on y = 0. Extending it to
		// (1, -0.5) cuts that step at (1, 0).
		Assert.False(FillCloseGraphicsWithTriangles.ChainAcrossItself(trail, ref hit));
		trail.Add(new Vector2(1, -0.5f));
		Assert.True(FillCloseGraphicsWithTriangles.ChainAcrossItself(trail, ref hit));
		AssertNear(new Vector2(1, 0), hit);
	}
}
