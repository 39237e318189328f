/*
 * Builds a flat strip mesh that follows a BezierSpline, plus a copy raised by height, and stores
 * both in one mesh shared by the MeshFilter and MeshCollider. While recalculate is ticked, Update
 * (which also runs in edit mode) reuses or creates the mesh, rebuilds it from the spline and
 * points the filter at it. calculateData hands each sample's centre and sideways direction to
 * makeMeshFromSpline through fields, so samples are taken in increasing t after initiatedMidPoint
 * is cleared. BackFace can then add reversed copies of the faces once per rebuild.
 */
using UnityEngine;

[RequireComponent(typeof(MeshCollider), typeof(MeshFilter), typeof(MeshRenderer))]
[ExecuteInEditMode]

public class SplineSquareMesh : MonoBehaviour {

    [Header("Spline")]
    public BezierSpline spline;

    [Header("Square Variables")]
    public int stepSize;
    public float height;
    public float width;
    public float scale;

    [Header("Recalculate")]
    public bool recalculate;

    private bool initiatedMidPoint = false;
    private Mesh mesh;
    private MeshFilter filter;
    /// <summary>
    /// Starts true so BackFace can run once before any rebuild; BackFace clears it and each rebuild
    /// sets it again.
    /// </summary>
    private bool backface = true;

    /// <summary>
    /// Written by calculateData for each sample: midPoint1 is the scaled centre, midPoint2 the
    /// look-ahead point used only for the first sample, theForward the direction back toward the
    /// previous point, and theSide the unit vector across the strip.
    /// </summary>
    private Vector3 theForward = Vector3.zero;
    private Vector3 theSide = Vector3.zero;
    private Vector3 midPoint1 = Vector3.zero;
    private Vector3 midPoint2 = Vector3.zero;



    // Use this for initialization
    void Init()
    {
        filter = GetComponent<MeshFilter>();

        // Reusing the filter's existing mesh avoids a new Mesh on every rebuild; the collider is
        // given the same object.
        if (filter.sharedMesh != null)
            mesh = filter.sharedMesh;
        else
            mesh = new Mesh();

        GetComponent<MeshCollider>().sharedMesh = mesh;
    }

    void OnValidate()
    {
        // Keeps inspector values in range; stepSize 1 gives a single pair of vertices per layer
        // and no triangles, and height is left unclamped.
        stepSize = Mathf.Clamp(stepSize, 1, 1000);
        width = Mathf.Clamp(width, 0.1f, 1000f);
        scale = Mathf.Clamp(scale, 0.1f, 1000f);
    }

    void calculateData(float currT, float tStep)
    {
        //to calculate forward. get the point that came before for it

        Vector3 oldMidPoint = midPoint1;
        midPoint1 = spline.GetPoint(currT) * scale;

        // After the first sample, forward runs from this centre back to the previous one. The
        // first sample has no previous one, so it samples one step ahead and takes the same
        // backward direction.
        if (initiatedMidPoint)
            theForward = oldMidPoint - midPoint1;
        else
        {
            midPoint2 = spline.GetPoint(currT + tStep) * scale;
            theForward = midPoint1 - midPoint2;
        }

        // Crossing with down gives a horizontal vector perpendicular to the path; if the path runs
        // straight up or down the product is zero and the strip collapses to a line.
        theSide = Vector3.Cross(theForward, -Vector3.up);
        theSide.Normalize();

        initiatedMidPoint = true;

    }

    public void makeMeshFromSpline()
    {
        //reset midPoints
        initiatedMidPoint = false;
        mesh.Clear();

        Vector3[] verticeVector = new Vector3[stepSize * 2];
        Vector3[] verticeVector2 = new Vector3[stepSize * 2];
        Vector2[] uvVector = new Vector2[stepSize * 2];
        Vector2[] uvVector2 = new Vector2[stepSize * 2];

        // There is one quad between each pair of neighbouring samples, with two triangles each:
        // stepSize 4 gives 3 quads, 8 vertices and 18 indices per layer, and twice that once
        // combined.
        int triangleSize = (stepSize - 1);

        int[] triangleVector = new int[triangleSize * 2 * 3];
        int[] triangleVector2 = new int[triangleSize * 2 * 3];

        float step = 1.0f / stepSize;

        for (int i = 0; i < stepSize; i++)
        {
            // t runs from 0 at the spline start to 1 at its end; one sample stays at 0.
            float t = (float)i / (float)Mathf.Max(stepSize - 1, 1);

            calculateData(t, step);

            // Even indices sit width to one side of the centre and odd ones width to the other, so
            // the strip is 2 * width wide, with u across it and v equal to t.
            verticeVector[i * 2] = midPoint1 - theSide * width;
            verticeVector[i * 2 + 1] = midPoint1 + theSide * width;

            verticeVector2[i * 2] = midPoint1 - theSide * width + Vector3.up * height;
            verticeVector2[i * 2 + 1] = midPoint1 + theSide * width + Vector3.up * height;

            uvVector[i * 2] = new Vector2(0, t);
            uvVector[i * 2 + 1] = new Vector2(1, t);

            uvVector2[i * 2] = new Vector2(0, t);
            uvVector2[i * 2 + 1] = new Vector2(1, t);

            if (i != 0)
            {
                int i2 = i - 1;

                // Quad i2 uses the two vertices of its sample and the two of the next; for example
                // quad 1 uses 2, 3, 4 and 3, 5, 4.
                triangleVector[i2 * 6] = i2 * 2;
                triangleVector[i2 * 6 + 1] = i2 * 2 + 1;
                triangleVector[i2 * 6 + 2] = i2 * 2 + 2;

                triangleVector[i2 * 6 + 3] = i2 * 2 + 1;
                triangleVector[i2 * 6 + 4] = i2 * 2 + 3;
                triangleVector[i2 * 6 + 5] = i2 * 2 + 2;

                triangleVector2[i2 * 6] = i2 * 2;
                triangleVector2[i2 * 6 + 1] = i2 * 2 + 1;
                triangleVector2[i2 * 6 + 2] = i2 * 2 + 2;

                triangleVector2[i2 * 6 + 3] = i2 * 2 + 1;
                triangleVector2[i2 * 6 + 4] = i2 * 2 + 3;
                triangleVector2[i2 * 6 + 5] = i2 * 2 + 2;
            }

        }

        Debug.Log(triangleVector.Length);

        //so I combine the lists
        Vector3[] verticeVectorCombine = new Vector3[verticeVector.Length * 2];
        Vector2[] uvVectorCombine = new Vector2[uvVector.Length * 2];
        int[] triangleVectorCombine = new int[triangleVector.Length * 2];

        for (int i = 0; i < verticeVector.Length; i++)
        {
            verticeVectorCombine[i] = verticeVector[i];
            verticeVectorCombine[i + verticeVector.Length] = verticeVector2[i];
            uvVectorCombine[i] = uvVector[i];
            uvVectorCombine[i + uvVector.Length] = uvVector2[i];
        }
        for (int i = 0; i < triangleVector.Length; i++)
        {
            triangleVectorCombine[i] = triangleVector[i];
            // The raised layer's vertices come after the base layer's, so its indices shift by the
            // base count, 8 for stepSize 4.
            triangleVectorCombine[i + triangleVector.Length] = triangleVector2[i] + verticeVector.Length;
        }
        mesh.vertices = verticeVectorCombine;
        mesh.uv = uvVectorCombine;
        mesh.triangles = triangleVectorCombine;
        mesh.RecalculateNormals();

    }

    public void BackFace()
    {
        // Appends a copy of each vertex with its normal negated and of each triangle with its last
        // two indices swapped, reversing the winding so both sides render. backface is then
        // cleared so later calls do nothing until Update rebuilds.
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
                newVerts[i] = oldVert[i];
                newVerts[i + vertsLenght] = oldVert[i];
                newUVs[i] = oldUVS[i];
                newUVs[i + vertsLenght] = oldUVS[i];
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
            backface = true;
            Init();

            makeMeshFromSpline();

            filter.sharedMesh = mesh;

        }
    }
}
