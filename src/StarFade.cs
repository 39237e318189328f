/*
 * Empty component: its Start and Update do nothing.
 */
using UnityEngine;

public class StarFade : MonoBehaviour 
{
	void Start () 
    {
		
	}
	
	void Update () 
    {
		
	}
}
