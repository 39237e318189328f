using UnityEngine;

// Names the pool of 2D sound effects.
public class SFX2D : PoolObject
{
}
