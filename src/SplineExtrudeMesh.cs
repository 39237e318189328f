/*
 * Extrudes a source mesh along a spline into this object's mesh on every frame that recalculate is
 * set, in edit mode too. BuildMesh samples stepSize evenly spaced points and turns each into a
 * section matrix facing the spline direction. It then passes the sections and the source mesh's
 * edges to MeshExtrusion. Update refreshes the mesh references through Init first and copies the
 * result to the collider afterwards.
 */
using UnityEngine;

[RequireComponent(typeof(MeshCollider), typeof(MeshFilter), typeof(MeshRenderer)), ExecuteInEditMode]
public class SplineExtrudeMesh : MonoBehaviour
{
	[Header("Source Mesh")]
	public Mesh srcMesh;

	[Header("Spline")]
	public BezierSpline spline;

	[Header("Square Variables")]
	public int stepSize;
	public float scale;

	[Header("Recalculate")]
	public bool recalculate = false;

	private bool initiatedMidPoint = false;
	private MeshExtrusion.Edge[] precomputedEdges;
	private Vector3 midPoint = Vector3.zero;
	private Vector3 worldToLocal = Vector3.zero;
	private Vector3 midDir = Vector3.zero;
	private Matrix4x4[] sections;

	private Quaternion rotation;
	private Quaternion previousRotation;

	private Mesh mesh;
	private MeshFilter filter;

	private void Init()
	{
		filter = GetComponent<MeshFilter>();
		mesh = GetComponent<MeshCollider>().sharedMesh;
		if (filter.sharedMesh != null)
		{
			mesh = filter.sharedMesh;
		}
		else 
		{
			filter.sharedMesh = new Mesh();
		}
	}

	void OnValidate()
	{
		// Inspector edits are kept to 1..1000 steps and a scale of 0.1..1000.
		stepSize = Mathf.Clamp(stepSize, 1, 1000);
		scale = Mathf.Clamp(scale, 0.1f, 1000f);
	}

	private void CalculateData(float currT)
	{
		// Scale multiplies the sampled position, spacing the sections apart; the section matrices
		// themselves use unit scale.
		midPoint = spline.GetPoint(currT) * scale;
		midDir = spline.GetDirection(currT) * scale;
		rotation = Quaternion.LookRotation(midDir, Vector3.up);
	}

	public void BuildMesh()
	{
		sections = new Matrix4x4[stepSize];
		for (int p = 0; p < stepSize; p++)
		{
			// t = p/(stepSize-1); stepSize 10 gives t from 0 to 1.
			float currT = (float)p / Mathf.Max(stepSize - 1, 1);

			CalculateData(currT);

			// Each section is taken into this object's local space, where the mesh vertices live.
			sections[p] = transform.worldToLocalMatrix * Matrix4x4.TRS(midPoint, rotation, Vector3.one);
		}

		precomputedEdges = MeshExtrusion.BuildManifoldEdges(srcMesh);
		MeshExtrusion.ExtrudeMesh(srcMesh, GetComponent<MeshFilter>().sharedMesh, sections, precomputedEdges, false);
	}

	void Update(){
		if (recalculate)
		{
			Debug.Log("Recalculating Mesh");
			Init();
			BuildMesh();
			GetComponent<MeshCollider>().sharedMesh = GetComponent<MeshFilter>().sharedMesh;
		}
	}
}
