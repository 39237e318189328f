using UnityEngine;

// Names the pool of the tutorials' voice lines.
public class VOTutorial : PoolObject
{
}
