using UnityEngine;

// Names the pool of looping 2D sounds.
public class Loop2D : PoolObject
{
}
