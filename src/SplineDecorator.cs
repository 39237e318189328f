/*
 * Places copies of items evenly along a spline, cycling through the list frequency times, and
 * parents each copy here; DeleteSpline destroys every child.
 */
using UnityEngine;

[AddComponentMenu("Spline/SplineDecorator")]
[ExecuteInEditMode]
public class SplineDecorator : MonoBehaviour
{
	public BezierSpline spline;

	public int frequency;
	public bool lookForward;
	public Transform[] items;
	
	public void DecorateSpline()
	{
		Debug.Log("Filling Decorator");
		if (frequency <= 0 || items == null || items.Length == 0)
		{
			return;
		}

		// Frequency 2 with 3 items gives a step of 1/6, placing six copies at t 0, 1/6 … 5/6, so
		// none lands at t=1.
		float stepSize = 1f / (frequency * items.Length);
		int prefabIndex = 0;
		for (int p = 0; p < frequency; p++)
		{
			for (int i = 0; i < items.Length; i++)
			{
				Transform item = Instantiate(items[i]);
				Vector3 position = spline.GetPoint(prefabIndex * stepSize);
				item.transform.localPosition = position;
				if (lookForward)
				{
					item.transform.LookAt(position + spline.GetDirection(prefabIndex * stepSize));
				}

				item.transform.parent = transform;

				prefabIndex++;
			}
		}
	}

	public void DeleteSpline()
	{
		Debug.Log("Deleting Decorator");
		// The loop walks backwards because destroying a child shifts later indices.
		for (int i = transform.childCount -1; i >= 0; i--)
		{
			DestroyImmediate(transform.GetChild(i).gameObject);
		}
	}
}
