/*
 * Builds a flat ribbon mesh along a spline on every frame that recalculate is set, in edit mode
 * too. Each of the stepSize samples gives two vertices offset sideways by width, and each
 * neighbouring pair of samples forms two triangles. Update reinitialises the mesh, rebuilds it and
 * assigns it to both the filter and the collider. BackFace doubles the filter's mesh with a copy
 * of reversed winding and negated normals.
 */
using UnityEngine;

[AddComponentMenu("Spline/SplineMesh"), RequireComponent(typeof(MeshCollider), typeof(MeshFilter), typeof(MeshRenderer)), ExecuteInEditMode]
public class SplineMesh : MonoBehaviour
{
	[Header("Spline")]
	public BezierSpline spline;

	[Header("Mesh Variables")]
	public int stepSize;
	public float width;
	public float scale;

	[Header("Recalculate")]
	public bool recalculate = false;

	private bool backface = false;
	private bool initiatedMidPoint = false;
	private Vector3 midPoint1 = Vector3.zero;
	private Vector3 midPoint2 = Vector3.zero;
	private Vector3 theForward = Vector3.zero;
	private Vector3 theSide = Vector3.zero;

	private Mesh mesh;
	private MeshFilter filter;

	private void Init()
	{
		filter = GetComponent<MeshFilter>();
		if (filter.sharedMesh != null)
		{
			mesh = filter.sharedMesh;
		}
		else 
		{
			mesh = new Mesh();
		}
	}

	void OnValidate()
	{
		stepSize = Mathf.Clamp(stepSize, 1, 1000);
		width = Mathf.Clamp(width, 0.1f, 1000f);
		scale = Mathf.Clamp(scale, 0.1f, 1000f);
	}

	private void calculateData(float currT, float tStep)
	{
		// Forward points from the current sample back to the previous one; the first sample
		// instead looks ahead by tStep, giving the same backward sense.
		Vector3 tempMid = this.midPoint1;
		this.midPoint1 = spline.GetPoint(currT) * scale;

		if (initiatedMidPoint)
		{
			theForward = tempMid - this.midPoint1;
		}
		else
		{
			this.midPoint2 = spline.GetPoint(currT + tStep) * scale;
			theForward = this.midPoint1 - this.midPoint2;
		}
		// Crossing with -up gives a horizontal side vector; if forward is vertical the cross
		// product is zero, and so is the side vector.
		theSide = Vector3.Cross(theForward, -Vector3.up);
		theSide.Normalize();
		initiatedMidPoint = true;
	}

	public void makeMeshFromSpline()
	{
		// This reset makes the first sample use the look-ahead rather than a midpoint left over
		// from the last build.
		initiatedMidPoint = false;

		mesh.Clear();

		Vector3[] vertices = new Vector3[stepSize * 2];
		Vector2[] uv = new Vector2[stepSize * 2];
		// stepSize samples make stepSize-1 quads of two triangles each; stepSize 4 gives 8
		// vertices and 18 indices.
		int tCount = stepSize - 1;
		int[] tris = new int[tCount * 2 * 3];

		// Used only for the first look-ahead; samples themselves are spaced 1/(stepSize-1), from
		// the spline start to its end.
		float tStep = 1.0f / (stepSize);

		for (int p = 0; p < stepSize; p++)
		{
			float currT = (float)p / Mathf.Max(stepSize - 1, 1);

			calculateData(currT, tStep);

			// Even indices form the left edge and odd indices the right, with u at 0 and 1 and v
			// following t.
			vertices[p * 2] = this.midPoint1 - theSide * width;
			vertices[p * 2 + 1] = this.midPoint1 + theSide * width;

			uv[p * 2] = new Vector2(0, currT);
			uv[p * 2 + 1] = new Vector2(1, currT);

			if (p != 0)
			{
				int idx = p - 1;
				// Quad idx joins sample pairs idx and idx+1; for idx 1 the triangles are 2,3,4 and
				// 3,5,4.
				tris[idx * 6] = idx * 2;
				tris[idx * 6 + 1] = idx * 2 + 1;
				tris[idx * 6 + 2] = idx * 2 + 2;

				tris[idx * 6 + 3] = idx * 2 + 1;
				tris[idx * 6 + 4] = idx * 2 + 3;
				tris[idx * 6 + 5] = idx * 2 + 2;
			}
		}

		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.triangles = tris;
		mesh.RecalculateNormals();
	}

	public void BackFace()
	{
		if (backface)
		{
			Mesh srcMesh = GetComponent<MeshFilter>().sharedMesh;

			GetComponent<MeshCollider>().sharedMesh = srcMesh;

			Vector3[] srcVertices = srcMesh.vertices;
			Vector2[] srcUV = srcMesh.uv;
			Vector3[] srcNormals = srcMesh.normals;

			int vertexCount = srcVertices.Length;
			Vector3[] vertices = new Vector3[vertexCount * 2];
			Vector2[] uv = new Vector2[vertexCount * 2];
			Vector3[] normals = new Vector3[vertexCount * 2];
			for (int i = 0; i < vertexCount; i++)
			{
				// The first half of the vertices keeps the source normals and the second half gets
				// them negated.
				vertices[i] = vertices[i + vertexCount] = srcVertices[i];
				uv[i] = uv[i + vertexCount] = srcUV[i];
				normals[i] = srcNormals[i];
				normals[i + vertexCount] = -srcNormals[i];
			}

			int[] triangles = srcMesh.triangles;
			int triangleCount = triangles.Length;
			int[] newTriangles = new int[triangleCount * 2];

			for (int i = 0; i < triangleCount; i += 3)
			{
				newTriangles[i] = triangles[i + 0];
				newTriangles[i + 1] = triangles[i + 1];
				newTriangles[i + 2] = triangles[i + 2];

				int negativeOffsetIndex = i + triangleCount;
				newTriangles[negativeOffsetIndex] = triangles[i + 0] + vertexCount;
				// Swapping the second and third indices reverses the winding, so the copy faces
				// the other way.
				newTriangles[negativeOffsetIndex + 2] = triangles[i + 1] + vertexCount;
				newTriangles[negativeOffsetIndex + 1] = triangles[i + 2] + vertexCount;
			}

			// With the flag cleared, a repeated call does nothing until Update sets it again.
			backface = false;

			srcMesh.vertices = vertices;
			srcMesh.uv = uv;
			srcMesh.normals = normals;
			srcMesh.triangles = newTriangles;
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
			GetComponent<MeshCollider>().sharedMesh = mesh;
		}
	}
}
