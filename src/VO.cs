using UnityEngine;

// Names the pool of voice lines (callouts); AudioManager spawns it by type.
public class VO : PoolObject
{
}
