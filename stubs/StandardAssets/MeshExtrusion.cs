// Replaces the standard assets' MeshExtrusion (own code): sweeps a mesh's outline through a chain of sections
// and caps both ends with the mesh itself.
using System.Collections.Generic;
using UnityEngine;

public class MeshExtrusion
{
    // An outline edge of a mesh: from vertex start to vertex end, in its triangle's winding order.
    public class Edge
    {
        public int start;
        public int end;

        public Edge(int start, int end)
        {
            this.start = start;
            this.end = end;
        }
    }

    // The edges used by exactly one triangle (the mesh's outline), in the order they first appear.
    public static Edge[] BuildManifoldEdges(Mesh mesh)
    {
        int[] triangles = mesh.triangles;
        Dictionary<long, int> uses = new Dictionary<long, int>();
        List<Edge> all = new List<Edge>();
        for (int i = 0; i + 2 < triangles.Length; i += 3)
        {
            for (int k = 0; k < 3; k++)
            {
                int a = triangles[i + k];
                int b = triangles[i + (k + 1) % 3];
                long key = Key(a, b);
                int count;
                uses.TryGetValue(key, out count);
                uses[key] = count + 1;
                all.Add(new Edge(a, b));
            }
        }
        List<Edge> outline = new List<Edge>();
        foreach (Edge edge in all)
        {
            if (uses[Key(edge.start, edge.end)] == 1)
            {
                outline.Add(edge);
            }
        }
        return outline.ToArray();
    }

    // Fills dst with src's outline swept through the sections (a quad strip per edge between consecutive
    // sections, uv v running 0..1 along the sweep) and caps: src's triangles at the first section (winding flipped)
    // and at the last. invertFaces flips every triangle.
    public static void ExtrudeMesh(Mesh src, Mesh dst, Matrix4x4[] extrusion, Edge[] edges, bool invertFaces)
    {
        Vector3[] srcVertices = src.vertices;
        Vector2[] srcUV = src.uv;
        int[] srcTriangles = src.triangles;
        int sectionCount = extrusion.Length;
        int sideVertexCount = sectionCount * edges.Length * 2;

        Vector3[] vertices = new Vector3[sideVertexCount + srcVertices.Length * 2];
        Vector2[] uv = new Vector2[vertices.Length];
        List<int> triangles = new List<int>();

        // Sides: each section holds two vertices per edge.
        for (int s = 0; s < sectionCount; s++)
        {
            float along = sectionCount > 1 ? (float)s / (sectionCount - 1) : 0f;
            for (int e = 0; e < edges.Length; e++)
            {
                int index = (s * edges.Length + e) * 2;
                vertices[index] = extrusion[s].MultiplyPoint(srcVertices[edges[e].start]);
                vertices[index + 1] = extrusion[s].MultiplyPoint(srcVertices[edges[e].end]);
                uv[index] = new Vector2(U(srcUV, edges[e].start), along);
                uv[index + 1] = new Vector2(U(srcUV, edges[e].end), along);
                if (s > 0)
                {
                    int a0 = index - edges.Length * 2;
                    int b0 = a0 + 1;
                    int a1 = index;
                    int b1 = index + 1;
                    AddTriangle(triangles, a0, b0, a1, invertFaces);
                    AddTriangle(triangles, b0, b1, a1, invertFaces);
                }
            }
        }

        // Caps: the source mesh at the first section (facing back) and at the last (facing on).
        int startCap = sideVertexCount;
        int endCap = sideVertexCount + srcVertices.Length;
        for (int i = 0; i < srcVertices.Length; i++)
        {
            vertices[startCap + i] = extrusion[0].MultiplyPoint(srcVertices[i]);
            vertices[endCap + i] = extrusion[sectionCount - 1].MultiplyPoint(srcVertices[i]);
            if (i < srcUV.Length)
            {
                uv[startCap + i] = srcUV[i];
                uv[endCap + i] = srcUV[i];
            }
        }
        for (int i = 0; i + 2 < srcTriangles.Length; i += 3)
        {
            AddTriangle(triangles, startCap + srcTriangles[i], startCap + srcTriangles[i + 2], startCap + srcTriangles[i + 1], invertFaces);
            AddTriangle(triangles, endCap + srcTriangles[i], endCap + srcTriangles[i + 1], endCap + srcTriangles[i + 2], invertFaces);
        }

        dst.Clear();
        dst.vertices = vertices;
        dst.uv = uv;
        dst.triangles = triangles.ToArray();
        dst.RecalculateNormals();
    }

    // The same key for an edge walked either way.
    private static long Key(int a, int b)
    {
        int low = System.Math.Min(a, b);
        int high = System.Math.Max(a, b);
        return ((long)low << 32) | (uint)high;
    }

    private static float U(Vector2[] srcUV, int vertex)
    {
        return vertex < srcUV.Length ? srcUV[vertex].x : 0f;
    }

    private static void AddTriangle(List<int> triangles, int a, int b, int c, bool invert)
    {
        triangles.Add(a);
        triangles.Add(invert ? c : b);
        triangles.Add(invert ? b : c);
    }
}
