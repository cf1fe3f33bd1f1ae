using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Geometry of closed outlines and open trails in the xy plane: area, containment, crossings,
/// triangulation and trail strips.
/// </summary>
public static class FillCloseGraphicsWithTriangles
{
    // Shoelace sum: positive when the outline runs counter-clockwise.
    static double SignedArea(List<Vector3> outline)
    {
        double sum = 0;
        for (int i = 0, j = outline.Count - 1; i < outline.Count; j = i++)
        {
            sum += (double)outline[j].x * outline[i].y - (double)outline[i].x * outline[j].y;
        }
        return sum / 2;
    }

    public static double PolygonSurface(List<Vector3> outline)
    {
        return System.Math.Abs(SignedArea(outline));
    }

    public static bool IsPointInPolygon(Vector3 point, List<Vector3> outline)
    {
        // Even-odd rule: count the edges crossed by a ray going right from the point.
        bool inside = false;
        for (int i = 0, j = outline.Count - 1; i < outline.Count; j = i++)
        {
            Vector3 p = outline[i], q = outline[j];
            if ((p.y > point.y) != (q.y > point.y) && point.x < p.x + (q.x - p.x) * (point.y - p.y) / (q.y - p.y))
            {
                inside = !inside;
            }
        }
        return inside;
    }

    public static void GetBoundBox(List<Vector3> points, ref Vector3 min, ref Vector3 max)
    {
        min = new Vector3(float.MaxValue, float.MaxValue);
        max = -min;
        foreach (Vector3 p in points)
        {
            min.x = Mathf.Min(min.x, p.x);
            min.y = Mathf.Min(min.y, p.y);
            max.x = Mathf.Max(max.x, p.x);
            max.y = Mathf.Max(max.y, p.y);
        }
    }

    /// <summary>
    /// Crossing of a–b with the closed outline nearest a; index is the vertex ending the crossed
    /// edge, which runs from outline[index - 1] (the last point for index 0) to outline[index].
    /// </summary>
    public static bool GetIntersectionPoint(List<Vector3> outline, Vector3 a, Vector3 b, ref Vector3 intersection, ref int index)
    {
        Vector2 r = b - a;
        float nearest = 2;
        for (int i = 0, j = outline.Count - 1; i < outline.Count; j = i++)
        {
            Vector2 p = outline[j], s = (Vector2)outline[i] - p, q = p - (Vector2)a;
            float d = r.x * s.y - r.y * s.x;
            if (d == 0)
            {
                continue;
            }
            // a + r * t == p + s * u
            float t = (q.x * s.y - q.y * s.x) / d, u = (q.x * r.y - q.y * r.x) / d;
            if (t >= 0 && t < nearest && u >= 0 && u <= 1)
            {
                nearest = t;
                index = i;
                intersection = a + (b - a) * t;
            }
        }
        return nearest <= 1;
    }

    public static bool ChainAcross(List<Vector3> chain, Vector3 a, Vector3 b, ref Vector3 intersection)
    {
        // a–b as a two point outline, tested against each trail segment; keeps the crossing nearest a.
        List<Vector3> segment = new List<Vector3> { a, b };
        Vector3 hit = Vector3.zero;
        int index = 0;
        float nearest = float.MaxValue;
        for (int i = 1; i < chain.Count; i++)
        {
            if (GetIntersectionPoint(segment, chain[i - 1], chain[i], ref hit, ref index) && (hit - a).magnitude < nearest)
            {
                nearest = (hit - a).magnitude;
                intersection = hit;
            }
        }
        return nearest < float.MaxValue;
    }

    public static bool ChainAcrossItself(List<Vector3> chain, ref Vector3 intersection)
    {
        // The newest segment against the earlier ones, leaving out its neighbour that ends at chain[n - 2].
        int n = chain.Count;
        return n > 3 && ChainAcross(chain.GetRange(0, n - 2), chain[n - 2], chain[n - 1], ref intersection);
    }

    public static void OptimizeTriangleEdge(List<Vector3> points)
    {
        // Keeps a point only when it is apart from the last point kept.
        int kept = 0;
        for (int i = 0; i < points.Count; i++)
        {
            if (kept == 0 || (points[i] - points[kept - 1]).magnitude > 1e-4f)
            {
                points[kept++] = points[i];
            }
        }
        points.RemoveRange(kept, points.Count - kept);
    }

    public static void ForceTriangleEdgeClockwise(List<Vector3> outline)
    {
        if (SignedArea(outline) > 0)
        {
            outline.Reverse();
        }
    }

    /// <summary>
    /// Appends pos to the trail and widens it by width into a quad strip: a left and a right
    /// vertex per point, two triangles per segment. True once there is a segment to draw.
    /// </summary>
    public static bool InsertTriangleEdge(Vector3 pos, float width, List<Vector3> vertices, List<Vector3> expandVertices, List<Vector2> uvs, List<int> triangles)
    {
        int n = vertices.Count;
        Vector3 side = Vector3.zero;
        if (n > 0)
        {
            Vector3 dir = (pos - vertices[n - 1]).normalized * (width / 2);
            side = new Vector3(-dir.y, dir.x);
            // The first point had no direction yet, so it takes the first segment's.
            if (n == 1)
            {
                expandVertices[0] = vertices[0] + side;
                expandVertices[1] = vertices[0] - side;
            }
            triangles.AddRange(new int[] { 2 * n - 2, 2 * n, 2 * n - 1, 2 * n - 1, 2 * n, 2 * n + 1 });
        }
        vertices.Add(pos);
        expandVertices.Add(pos + side);
        expandVertices.Add(pos - side);
        uvs.Add(new Vector2(n, 0));
        uvs.Add(new Vector2(n, 1));
        return n > 0;
    }

    /// <summary>
    /// Ear clipping of the closed outline, either winding; triangles keep the outline's winding.
    /// Fewer than three points give their own indices, drawn as a point or a line.
    /// </summary>
    public static void FillTriangleEdge(List<Vector3> outline, List<int> triangles, bool reverse)
    {
        float Cross(Vector3 o, Vector3 a, Vector3 b) => (a.x - o.x) * (b.y - o.y) - (a.y - o.y) * (b.x - o.x);

        List<int> rest = new List<int>();
        for (int i = 0; i < outline.Count; i++)
        {
            rest.Add(i);
        }
        float winding = (float)SignedArea(outline);
        if (rest.Count < 3)
        {
            triangles.AddRange(rest);
        }
        while (rest.Count > 2)
        {
            int n = rest.Count, ear = 0;
            for (int k = 0; k < n; k++)
            {
                int ia = rest[(k + n - 1) % n], ib = rest[k], ic = rest[(k + 1) % n];
                Vector3 a = outline[ia], b = outline[ib], c = outline[ic];
                // An ear turns the outline's way and holds no other vertex, edges included.
                bool isEar = Cross(a, b, c) * winding > 0;
                foreach (int m in rest)
                {
                    if (isEar && m != ia && m != ib && m != ic
                        && Cross(a, b, outline[m]) * winding >= 0
                        && Cross(b, c, outline[m]) * winding >= 0
                        && Cross(c, a, outline[m]) * winding >= 0)
                    {
                        isEar = false;
                    }
                }
                if (isEar)
                {
                    ear = k;
                    break;
                }
            }
            // With no ear (degenerate outline) vertex 0 is clipped, so the loop always ends.
            triangles.Add(rest[(ear + n - 1) % n]);
            triangles.Add(rest[ear]);
            triangles.Add(rest[(ear + 1) % n]);
            rest.RemoveAt(ear);
        }
    }

    public static bool TriangleEdge(List<Vector3> outline, List<int> indices, bool isclose)
    {
        int n = outline.Count;
        for (int i = 1; i < n; i++)
        {
            indices.Add(i - 1);
            indices.Add(i);
        }
        if (isclose && n > 2)
        {
            indices.Add(n - 1);
            indices.Add(0);
        }
        return n > 1;
    }

    /// <summary>
    /// Splits the outline along the line lineStart–lineEnd: points left of it go to inner, right
    /// of it to outer, both in outline order with the crossing points; points on it go to both.
    /// </summary>
    public static void CutTriangleEdge(List<Vector3> outline, Vector3 lineStart, Vector3 lineEnd, List<Vector3> inner, List<Vector3> outer, bool reverse)
    {
        Vector3 dir = lineEnd - lineStart;
        for (int i = 0; i < outline.Count; i++)
        {
            Vector3 p = outline[i], q = outline[(i + 1) % outline.Count];
            float sp = dir.x * (p.y - lineStart.y) - dir.y * (p.x - lineStart.x);
            float sq = dir.x * (q.y - lineStart.y) - dir.y * (q.x - lineStart.x);
            if (sp >= 0)
            {
                inner.Add(p);
            }
            if (sp <= 0)
            {
                outer.Add(p);
            }
            if (sp * sq < 0)
            {
                Vector3 cross = p + (q - p) * (sp / (sp - sq));
                inner.Add(cross);
                outer.Add(cross);
            }
        }
    }

    public static void CombineTriangleEdge(List<Vector3> outline, List<Vector3> fill, List<Vector3> result, bool append)
    {
        result.AddRange(outline);
        result.AddRange(fill);
    }
}
