/*
 * A pooled beam drawn as a two-point line between two transforms. It is refreshed every frame so
 * it follows both, and it is returned to the pool lifeTime seconds after Init.
 */
using UnityEngine;

public class Laser : PoolObject
{
    public float lifeTime = 0.05f;

    private LineRenderer line;
    private bool triggered;
    private Transform start;
    private Transform end;

    private void Awake()
    {
        line = GetComponent<LineRenderer>();
    }

    private void Update()
    {
        // Before Init, start is null and nothing is drawn.
        if (start == null)
        {
            return;
        }
        

        if(triggered)
        {
            line.SetPosition(0, start.position);
            line.SetPosition(1, end.position);
        }
    }

    public void Init(Transform start, Transform end)
    {
        triggered = true;
        this.start = start;
        this.end = end;
        // Invoke finds the method by its name string, so renaming DestroyMe would stop the
        // despawn.
        Invoke("DestroyMe", lifeTime);
    }

    void DestroyMe()
    {
        PoolManager.instance.DeSpawn(this);
    }
}
