/*
 * Moves an object back and forth between two points on the axis chosen by direction. It lerps with
 * a timer and swaps the endpoints each time the timer reaches 1.
 */
using UnityEngine;

public class EnemyMovement : MonoBehaviour {

	#region Public variables

	public float speed = 0.5f;
	public float range;
	public MoveDirection direction;
	#endregion

	#region Private variables

	private Vector3 startPos;
	private Vector3 endPos;
	private float timer;

	#endregion

	#region Built in methods

	// Use this for initialization
	void Start () {
		startPos = transform.position;

		switch (direction) {
		case MoveDirection.Vertical:
			// endPos is built from the already shifted startPos, so with range 2 and y 10 the
			// object travels between 8 and 10.
			startPos = new Vector3 (startPos.x, startPos.y - range, startPos.z);
			endPos = new Vector3 (startPos.x, startPos.y + range, startPos.z);
			break;
		case MoveDirection.Horizontal:
			startPos = new Vector3 (startPos.x - range, startPos.y, startPos.z);
			endPos = new Vector3 (startPos.x + range, startPos.y, startPos.z);
			break;
		case MoveDirection.Forward:
			// Both lines subtract range, so with range 2 and z 10 the object moves between 8 and
			// 6.
			startPos = new Vector3 (startPos.x, startPos.y, startPos.z - range);
			endPos = new Vector3 (startPos.x, startPos.y, startPos.z - range);
            if (GetComponentInChildren<Animator>() != null)
            {
                GetComponentInChildren<Animator>().SetTrigger("Walk");
            }
            break;
		}
	}

	// Update is called once per frame
	void Update () {
		// With speed 0.5 each leg takes 2 seconds; Lerp clamps any overshoot past 1.
		timer += Time.deltaTime * speed;

		switch (direction) {
		case MoveDirection.Vertical:
			transform.position = Vector3.Lerp(startPos, endPos, timer);
			if (timer >= 1)
			{
				// Resetting to 0 and swapping the endpoints turns the lerp into a ping-pong; any
				// overshoot in that frame is dropped.
				timer = 0;
				Vector3 temp = startPos;
				startPos = endPos;
				endPos = temp;
			}
			break;
		case MoveDirection.Horizontal:
			transform.position = Vector3.Lerp(startPos, endPos, timer);
			if (timer >= 1)
			{
				timer = 0;
				Vector3 temp = startPos;
				startPos = endPos;
				endPos = temp;
			}
			break;
		case MoveDirection.Forward:
			transform.position = Vector3.Lerp(startPos, endPos, timer);
			if (timer >= 1)
			{
				timer = 0;
				Vector3 temp = startPos;
				startPos = endPos;
				endPos = temp;
			}
			break;
		}
	}
	#endregion

	#region Public variables

	public enum MoveDirection{
		Vertical,
		Horizontal,
		Forward
	}


	#endregion
}
