// Stand-in for UnityEngine's Mesh: a plain holder of vertex data (nothing is drawn here). Arrays are copied in
// and out, as Unity does; bounds follow the vertices; RecalculateNormals computes real area-weighted normals.
namespace UnityEngine
{
    public class Mesh : Object
    {
        private Vector3[] vertexArray = new Vector3[0];
        private Vector2[] uvArray = new Vector2[0];
        private Vector3[] normalArray = new Vector3[0];
        private int[] triangleArray = new int[0];

        public Mesh()
        {
        }

        public Vector3[] vertices
        {
            get { return (Vector3[])vertexArray.Clone(); }
            set
            {
                vertexArray = value == null ? new Vector3[0] : (Vector3[])value.Clone();
                RecalculateBounds();
            }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])uvArray.Clone(); }
            set { uvArray = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])normalArray.Clone(); }
            set { normalArray = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public int[] triangles
        {
            get { return (int[])triangleArray.Clone(); }
            set { triangleArray = value == null ? new int[0] : (int[])value.Clone(); }
        }

        // The box around the vertices (centre and size zero when there are none).
        public Bounds bounds { get; private set; }

        public void Clear()
        {
            vertexArray = new Vector3[0];
            uvArray = new Vector2[0];
            normalArray = new Vector3[0];
            triangleArray = new int[0];
            RecalculateBounds();
        }

        // Each vertex gets the normalised sum of its triangles' face normals, each weighted by the triangle's area
        // (front faces wind clockwise seen from the front, as in Unity).
        public void RecalculateNormals()
        {
            Vector3[] sums = new Vector3[vertexArray.Length];
            for (int i = 0; i + 2 < triangleArray.Length; i += 3)
            {
                int a = triangleArray[i];
                int b = triangleArray[i + 1];
                int c = triangleArray[i + 2];
                Vector3 face = Vector3.Cross(vertexArray[b] - vertexArray[a], vertexArray[c] - vertexArray[a]);
                sums[a] += face;
                sums[b] += face;
                sums[c] += face;
            }
            for (int i = 0; i < sums.Length; i++)
            {
                sums[i] = sums[i].normalized;
            }
            normalArray = sums;
        }

        void RecalculateBounds()
        {
            if (vertexArray.Length == 0)
            {
                bounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            Vector3 min = vertexArray[0];
            Vector3 max = vertexArray[0];
            foreach (Vector3 v in vertexArray)
            {
                min = new Vector3(System.Math.Min(min.x, v.x), System.Math.Min(min.y, v.y), System.Math.Min(min.z, v.z));
                max = new Vector3(System.Math.Max(max.x, v.x), System.Math.Max(max.y, v.y), System.Math.Max(max.z, v.z));
            }
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        // Reorders data for the renderer in Unity; nothing to do here.
        public void Optimize()
        {
        }
    }
}
