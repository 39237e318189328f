/*
 * Draws a pooled two-point laser line in one random colour from colors, plays the laser sound at
 * the start point and returns itself to the pool after lifeTime seconds via Invoke.
 */
using UnityEngine;

public class CoopLaser : PoolObject 
{
	public Color[] colors;
	LineRenderer line;
	Transform start, end;

	// Use this for initialization
	void Awake () 
	{
		line = GetComponent<LineRenderer>();
	}

    public void Init(Vector3 start, Vector3 end, float lifeTime)
    {
        Singleton<AudioManager>.instance.PlayOneShot3D(Singleton<AudioManager>.instance.laserSound, start, gameObject.transform.localRotation);
        line.SetPosition(0, start);
        line.SetPosition(1, end);

        Color color = colors[UnityEngine.Random.Range(0, colors.Length)];
        line.SetColors(color, color);
        Invoke("DestroyMe", lifeTime);
    }

    void DestroyMe()
    {
        PoolManager.instance.DeSpawn(this);
    }
}
