using UnityEngine;

// Names the pool of looping 3D sounds.
public class Loop : PoolObject
{
}
