using UnityEngine;

/// <summary>
/// Holds no behaviour, because Start and Update are empty.
/// </summary>
public class PlayerBlur : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	
	}
}
