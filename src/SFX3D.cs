using UnityEngine;

// Names the pool of 3D sound effects, heard from where they play.
public class SFX3D : PoolObject
{
}
