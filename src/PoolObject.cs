using UnityEngine;

/// <summary>
/// Base type for pooled objects. Subclasses such as SFX2D or VO select the pool that Spawn&lt;T&gt;
/// draws from.
/// </summary>
public class PoolObject : MonoBehaviour
{
    public int nPreloads;

	// Use this for initialization
	void Start ()
    {
	    
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
