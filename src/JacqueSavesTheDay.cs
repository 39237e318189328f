/*
 * Once DieAGoodStar is called, the object spins one degree per frame about z while tweening to
 * starPos over 1.5 seconds with an accelerating ease. On arrival it spawns explosions at both
 * front points, despawns the boss's laserTarget if set, hides both front objects and destroys
 * itself.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.VR;

public class JacqueSavesTheDay : MonoBehaviour
{
    public BigBadRobot boss;
    public Transform starPos;
    public Transform frontLeft;
    public Transform frontRight;
    private bool triggered;

	// Update is called once per frame
	void Update ()
    {
	    if(triggered)
        {
            transform.Rotate(0, 0, 1);
        }
	}

    public void DieAGoodStar()
    {
        transform.DOMove(starPos.position, 1.5f).SetEase(Ease.InExpo).OnComplete(DestroyStar);
        triggered = true;
    }

    void DestroyStar()
    {
        PoolManager.instance.Spawn<PlanetExplode>().Init(frontRight.position, Quaternion.identity);
        PoolManager.instance.Spawn<PlanetExplode>().Init(frontLeft.position, Quaternion.identity);

        if (boss.laserTarget != null)
        {
            PoolManager.instance.DeSpawn(boss.laserTarget);
        }

        frontLeft.gameObject.SetActive(false);
        frontRight.gameObject.SetActive(false);
        Destroy(this.gameObject);
    }
}
