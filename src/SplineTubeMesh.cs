/*
 * Builds a closed tube mesh around a BezierSpline and stores it in the mesh shared by the
 * MeshFilter and MeshCollider. While recalculate is ticked, Update (which also runs in edit mode)
 * reuses or creates the mesh and samples stepSize centre points along the spline. It places a ring
 * of crossSegments vertices around each point and joins neighbouring rings with quads. BackFace
 * can then add a reversed copy of every face, but only after such a rebuild has armed it.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
[RequireComponent(typeof(MeshCollider), typeof(MeshFilter), typeof(MeshRenderer))]
public class SplineTubeMesh : MonoBehaviour {

    [Header("Spline")]
    public BezierSpline spline;

    [Header("Tube Variables")]
    public int stepSize;
    public float radius;
    public float scale;
    public int crossSegments = 3;

    [Header("Recalculate")]
    public bool recalculate;

    /// <summary>
    /// Starts false, so BackFace does nothing until Update has rebuilt the mesh; BackFace clears it
    /// again after one pass.
    /// </summary>
    private bool backface = false;
    /// <summary>
    /// Unit circle kept between rebuilds and remade only when crossSegments differs from
    /// lastCrossSegments, which starts at 0, so the first build always makes it.
    /// </summary>
    private Vector3[] crossPoints;
    private int lastCrossSegments;
    private Mesh mesh;
    private MeshFilter filter;


    //Tube Vertex for a spot
    [SerializeField]
    public class TubeVertex
    {
        public float radius;
        public Vector3 point = Vector3.zero;

        public TubeVertex(Vector3 pt, float r)
        {
            point = pt;
            radius = r;
        }
    }

    // Use this for initialization
    void Init()
    {
        filter = GetComponent<MeshFilter>();

        if (filter.sharedMesh != null)
            mesh = filter.sharedMesh;
        else
            mesh = new Mesh();

        GetComponent<MeshCollider>().sharedMesh = mesh;
    }

    void OnValidate()
    {
        stepSize = Mathf.Clamp(stepSize, 1, 1000);
        radius = Mathf.Clamp(radius, 0.1f, 1000f);
        scale = Mathf.Clamp(scale, 0.1f, 1000f);
    }

    Vector3 CalculateData(float currT, float tStep)
    {
        //to calculate forward. get the point that came before for it       
        Vector3 midPoint = spline.GetPoint(currT) * scale;

        return midPoint;
    }

    public void MakeMeshFromSpline()
    {
        mesh.Clear();

        float step = 1.0f / stepSize;

        List<TubeVertex> newVertices = new List<TubeVertex>();

        //first we calculatte vertices
        for (int i = 0; i < stepSize; i++)
        {
            // Same sampling as the flat strip: t runs from 0 to 1, so the tube covers the whole
            // spline.
            float t = (float)i / (float)Mathf.Max(stepSize - 1, 1);
            // Every sample gets the same radius, so the tube is equally thick along its length.
            newVertices.Add(new TubeVertex(CalculateData(t, step), radius));
        }

        //cross points
        if (crossSegments != lastCrossSegments)
        {
            crossPoints = new Vector3[crossSegments];
            // The points sit at equal angles around a circle in the XY plane: 3 segments gives 120
            // degrees, with points (1, 0), (-0.5, 0.87) and (-0.5, -0.87).
            float angleRadians = (2 * Mathf.PI) / crossSegments;

            for (int i = 0; i < crossSegments; i++)
            {
                crossPoints[i] = new Vector3(Mathf.Cos(angleRadians * i), Mathf.Sin(angleRadians * i), 0.0f);
            }

            lastCrossSegments = crossSegments;
        }



        //now we will be creating our vertices with the proper stuff
        Vector3[] verticeVector = new Vector3[newVertices.Count * crossSegments];
        Vector2[] uvVector = new Vector2[newVertices.Count * crossSegments];

        // Each ring after the first adds crossSegments quads of six indices, placed from index i *
        // crossSegments * 6; stepSize 4 with 3 segments gives 12 vertices and 9 quads.
        int[] triangleVector = new int[newVertices.Count * crossSegments * 6 * 2];

        //these will hold the indexes we need to build the cylinder. we will draw a square / rectangle as 2 triangles
        int[] previousIndices = new int[crossSegments];
        int[] currentIndices = new int[crossSegments];

        Quaternion rotation = Quaternion.identity;

        for (int i = 0; i < newVertices.Count; i++)
        {
            if (i < newVertices.Count - 1)
            {
                // The ring faces the next sample, with FromToRotation turning the circle's z axis
                // onto that direction; the last sample has no next one and keeps the previous
                // rotation.
                rotation = Quaternion.FromToRotation(Vector3.forward, newVertices[i + 1].point - newVertices[i].point);
            }

            for (int j = 0; j < crossSegments; j++)
            {
                int currentIndex = i * crossSegments + j;

                // The vertex index is ring * crossSegments + segment; u steps round the ring by 1
                // / crossSegments, and v runs along the tube up to (count - 1) / count.
                verticeVector[currentIndex] = newVertices[i].point + rotation * crossPoints[j] * newVertices[i].radius;
                uvVector[currentIndex] = new Vector2((0.0f + j) / crossSegments, (0.0f + i) / newVertices.Count);

                // The previous ring's indices are shifted out before this ring's are stored, so
                // afterwards the two arrays hold ring i - 1 and ring i.
                previousIndices[j] = currentIndices[j];
                currentIndices[j] = i * crossSegments + j;
            }

            if (i > 0)
            {
                for (int j = 0; j < crossSegments; j++)
                {
                    //index of where our two triangles begin = amount of current cross section * crossSegments * six indexes for two triangles
                    int triangleIndex = (i * crossSegments + j) * 6;

                    triangleVector[triangleIndex + 0] = previousIndices[j];
                    // The modulo wraps the last segment to the first to close the tube: with 3
                    // segments, j = 2 pairs with 0.
                    triangleVector[triangleIndex + 1] = previousIndices[(j + 1) % (crossSegments)];
                    triangleVector[triangleIndex + 2] = currentIndices[j];

                    triangleVector[triangleIndex + 3] = triangleVector[triangleIndex + 2];
                    triangleVector[triangleIndex + 4] = triangleVector[triangleIndex + 1];
                    triangleVector[triangleIndex + 5] = currentIndices[(j + 1) % (crossSegments)];

                }
            }
        }

        mesh.vertices = verticeVector;
        mesh.uv = uvVector;
        mesh.triangles = triangleVector;
        mesh.RecalculateNormals();

        mesh.Optimize();
    }

    public void BackFace()
    {
        // Appends a copy of each vertex with its normal negated and of each triangle with two
        // indices swapped, so the tube's inside renders too; clearing backface stops a second call
        // from doubling the mesh again.
        if (backface)
        {
            Mesh mesh = GetComponent<MeshFilter>().sharedMesh;

            GetComponent<MeshCollider>().sharedMesh = mesh;

            Vector3[] oldVert = mesh.vertices;
            Vector2[] oldUVS = mesh.uv;
            Vector3[] oldNormals = mesh.normals;

            int vertsLenght = oldVert.Length;

            Vector3[] newVerts = new Vector3[vertsLenght * 2];
            Vector2[] newUVs = new Vector2[vertsLenght * 2];
            Vector3[] newNormals = new Vector3[vertsLenght * 2];
            //don't damn it touch oldVert[i]
            for (int i = 0; i < vertsLenght; i++)
            {
                newVerts[i] = newVerts[i + vertsLenght] = oldVert[i];
                newUVs[i] = newUVs[i + vertsLenght] = oldUVS[i];
                newNormals[i] = oldNormals[i];
                newNormals[i + vertsLenght] = -oldNormals[i];

            }

            int[] oldTris = mesh.triangles;
            int tLength = oldTris.Length;
            int[] newTris = new int[tLength * 2];

            for (int i = 0; i < tLength; i += 3)
            {
                newTris[i] = oldTris[i];
                newTris[i + 1] = oldTris[i + 1];
                newTris[i + 2] = oldTris[i + 2];

                int thisI = i + tLength;

                newTris[thisI] = oldTris[i] + vertsLenght;
                newTris[thisI + 2] = oldTris[i + 1] + vertsLenght;
                newTris[thisI + 1] = oldTris[i + 2] + vertsLenght;
            }

            backface = false;

            mesh.vertices = newVerts;
            mesh.uv = newUVs;
            mesh.normals = newNormals;
            mesh.triangles = newTris;

            mesh.Optimize();
        }
    }

    void Update()
    {
        if (recalculate)
        {
            Debug.Log("Recalculating Mesh");
            Init();

            // Set after Init so BackFace can add back faces to this rebuild exactly once.
            backface = true;

            MakeMeshFromSpline();

            filter.sharedMesh = mesh;

        }
    }
}
