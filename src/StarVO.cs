using UnityEngine;

// Names the pool of the stars' voice lines.
public class StarVO : PoolObject
{
}
