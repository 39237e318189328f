/*
 * Gives a target health and a kill sequence. Each OnHit variant subtracts damage and adds time to
 * the game clock; when health reaches zero it runs one of three deaths. Each death first runs
 * Death, which stops this component's coroutines, shows the exclaim text, updates the UI tallies
 * and boost bar, records the star kill order and strips the movement components. It then shakes
 * the camera, spawns a pooled effect, pushes the Rigidbody and schedules DestroyIt after
 * deathTime. Subclasses start firing coroutines that call LookForPlayerRange before each shot.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI; 

public class Enemy : MonoBehaviour {

	#region Public variables

	public GameObject launcher;
	public GameObject starText;
	public int minRange = 100;
	/// <summary>
	/// Health is held as a float, so fractional damage needs several hits: with 1 health and 0.4
	/// damage, the third hit takes it to -0.2 and kills.
	/// </summary>
	public int maxHealth = 1;
	public float fireRate = 3f;
	public float timeIncreaseOnEnemyHit = 20f;
	public float deathTime = 5f;
	public float forceForwardOnDeath = 100;
	public float forceUpwardOnDeath = 50;

	#endregion

	#region Protected variables

	private int burstFired;
	protected float currentHealth;
    public Text exclaim;
    public bool isText;
    /// <summary>
    /// Symbols picked at random by BuildExclaim to build the exclaim text.
    /// </summary>
    internal string[] symbols = { "!", "@", "#", "$", "%", "&", "*" };

	#endregion

	#region Private methods
	private void Awake()
	{
        // The three star objects keep their text hidden until killed; Death shows it and DestroyIt
        // hides it again.
        if (gameObject.name == "Star1" || gameObject.name == "Star2" || gameObject.name == "Star3")
        {
            starText.SetActive(false);
        }
        currentHealth = maxHealth;
        // BuildExclaim has no wait before its only yield, so the symbols are appended during Awake.
        // The text stays hidden until Death shows it.
        StartCoroutine(BuildExclaim());
        exclaim.gameObject.SetActive(false);
    }
    #endregion

    #region Public methods

    // Damage when ray is hit
    public void OnHit (float damage) {
		// A killed enemy drifts until it is destroyed; hits on it count for nothing.
		if (currentHealth <= 0) return;
		currentHealth -= damage;
		// Time is added on every hit that lands on a living enemy, not only on the killing one.
		Singleton<GameManager>.instance.IncreaseTime (timeIncreaseOnEnemyHit);
		// Damage that overshoots, such as 3 against 1 health, still leads to a single death,
		// because the guard above rejects any later hits.
		if (currentHealth <= 0) {
			Die();
		}
	}

	public void OnHit(float damage, Vector3 dir)
	{
		if (currentHealth <= 0) return;
		currentHealth -= damage;
		Singleton<GameManager>.instance.IncreaseTime(timeIncreaseOnEnemyHit);
		if (currentHealth <= 0)
		{
			// Unlike the plain overload, the death push follows the hit direction instead of a
			// random sideways impulse.
			Die(dir);
		}
	}

	/// <summary>
	/// Works like the directional OnHit but ends in DieBoss, which shakes harder and always spawns
	/// the laser explosion.
	/// </summary>
	public void OnHitBoss(float damage, Vector3 dir)
	{
		if (currentHealth <= 0) return;
		currentHealth -= damage;
		Singleton<GameManager>.instance.IncreaseTime(timeIncreaseOnEnemyHit);
		if (currentHealth <= 0)
		{
			DieBoss(dir);
		}
	}

	// Check if enemy sees player (Optimization)
	protected bool LookForPlayerRange(){
		// Calculate distance from enemy to player, using vectors
		float dist = Vector3.Distance (transform.position, Singleton<GameManager>.instance.player.transform.position);
		// Check minimum range
		if (dist <= minRange) {
			// Check inf player is behind enemy (Optimization)
			if (transform.position.z >= Singleton<GameManager>.instance.player.transform.position.z) {
				// An enemy at z 40 fires on a player at z 30 within minRange; a player at z 45 has
				// already passed it, so it stays silent.
				return true;
			}
		}
		return false;
	}

	// On Kill
	protected void DieBoss(Vector3 dir)
	{
        Death();
        if (Camera.main.GetComponent<CameraScript>() != null)
        {
            // Twice the strength and length used by Die(dir).
            Camera.main.GetComponent<CameraScript>().Shake(16f, 1.6f);
        }

        // Explosion
        PoolManager.instance.Spawn<LaserExplosion>().Init(transform.position, Singleton<GameManager>.instance.player.transform.rotation);
		// Death has already made the Rigidbody non-kinematic, so this impulse actually moves it.
		GetComponent<Rigidbody> ().AddForce (dir* forceForwardOnDeath, ForceMode.Impulse);
        // Destroy enemy
        Invoke("DestroyIt", deathTime);
    }
    protected void Die(Vector3 dir)
    {
        Death();
        if (Camera.main.GetComponent<CameraScript>() != null)
        {
            Camera.main.GetComponent<CameraScript>().Shake(8f, 0.8f);
        }
        // Explosion
        if (Singleton<Screens>.instance.michealBay)
        {
            // michealBay swaps the regular effect for the planet explosion here, in Die() and in
            // DestroyIt.
            PoolManager.instance.Spawn<PlanetExplode>().Init(transform.position, Quaternion.identity);
        }
        else
        {
            PoolManager.instance.Spawn<EnemyExplosion>().Init(transform.position, Singleton<GameManager>.instance.player.transform.rotation);
        }

        GetComponent<Rigidbody>().AddForce(dir * forceForwardOnDeath, ForceMode.Impulse);

        if (isText)
        {
            // Only when isText is set; a TextExplode child must exist in that case.
            GetComponentInChildren<TextExplode>().Explode();
        }

        // Destroy enemy
        Invoke("DestroyIt", deathTime);
    }
    protected void Die()
	{
        Death();
        if (Camera.main.GetComponent<CameraScript>() != null)
        {
            // A far lighter shake than the directional deaths use.
            Camera.main.GetComponent<CameraScript>().Shake(0.3f, 0.02f);
        }
        if (Singleton<Screens>.instance.michealBay)
        {
            PoolManager.instance.Spawn<PlanetExplode>().Init(transform.position, Quaternion.identity);
        }
        else
        {
            PoolManager.instance.Spawn<Sparks>().Init(transform.position, Singleton<GameManager>.instance.player.transform.rotation);
        }

        // Horizontal force to enemy on kill
        GetComponent<Rigidbody> ().AddForce (Random.Range (-150, 150), forceUpwardOnDeath, forceForwardOnDeath, ForceMode.Impulse);

        if (isText)
        {
            GetComponentInChildren<TextExplode>().Explode();
        }

        // Sound
        if (gameObject.tag == "Enemy")
        {
            // Only the plain Die plays a hit sound, chosen by tag; objects with any other tag stay
            // silent.
            Singleton<AudioManager>.instance.PlayOneShot2D(Singleton<AudioManager>.instance.hits, transform.position, Quaternion.identity);
        }
        else if (gameObject.tag == "Obstacle")
        {
            Singleton<AudioManager>.instance.PlayOneShot2D(Singleton<AudioManager>.instance.obstacleHit, transform.position, Quaternion.identity);
        }
        // Destroy enemy
        Invoke("DestroyIt", deathTime);
	}
    // Shared death handling: score, stars and stopping movement
    private void Death()
    {
        //reset hide of exclaim
        StopAllCoroutines();
        // The StopAllCoroutines call above ends the subclass firing loop, so a killed enemy no
        // longer shoots while it drifts.
        exclaim.gameObject.SetActive(true);

        // Score Feeds and stuff done in HUD through tracking.
        Singleton<UIManager>.instance.combo++; 
        // The enemy tally grows by the time bonus cast to int, which is 20 by default.
        Singleton<UIManager>.instance.enemy += (int)timeIncreaseOnEnemyHit;
        Singleton<UIManager>.instance.enemyTimer = 0.5f;
        Singleton<UIManager>.instance.comboTimer = Singleton<UIManager>.instance.comboTimerMax;
        if (Singleton<UIManager>.instance.boostBar < Singleton<UIManager>.instance.boostBarMax)
        {
            Singleton<UIManager>.instance.boostBar += 10;
        }
        // Only Enemy-tagged objects count toward the end score, so obstacles that use this class
        // add nothing.
        if (gameObject.tag == "Enemy")
        {
            Singleton<UIManager>.instance.endScore["Enemy"]++;
        }

        if (gameObject.name == "Star1")
        {
            Singleton<Screens>.instance.star1Killed = true;
            starText.SetActive(true);
            Singleton<AudioManager>.instance.PlayStarVO(Singleton<AudioManager>.instance.star2, gameObject.transform.position, gameObject.transform.rotation);
        }
        // Stars count only in order: Star2 needs Star1 already killed, and Star3 needs both; a
        // star killed out of order is destroyed without being recorded or showing its text.
        if (gameObject.name == "Star2" && Singleton<Screens>.instance.star1Killed)
        {
            Singleton<Screens>.instance.star2Killed = true;
            starText.SetActive(true);
            Singleton<AudioManager>.instance.PlayStarVO(Singleton<AudioManager>.instance.star4, gameObject.transform.position, gameObject.transform.rotation);
        }
        if (gameObject.name == "Star3" && Singleton<Screens>.instance.star1Killed && Singleton<Screens>.instance.star2Killed)
        {
            Singleton<Screens>.instance.star3Killed = true;
            starText.SetActive(true);
            Singleton<AudioManager>.instance.PlayStarVO(Singleton<AudioManager>.instance.star6, gameObject.transform.position, gameObject.transform.rotation);
        }
        // Removing these movement scripts stops them from setting the position, which leaves the
        // body to the impulse from the calling death.
        if (GetComponent<SplinePath>() != null)
        {
            Destroy(GetComponent<SplinePath>());
        }
        if (GetComponent<EnemyMovement>() != null)
        {
            Destroy(GetComponent<EnemyMovement>());
        }
        if (GetComponent<BoatMovement>() != null)
        {
            Destroy(GetComponent<BoatMovement>());
        }
        // Without gravity the enemy drifts along its death impulse until DestroyIt runs.
        GetComponent<Rigidbody>().useGravity = false;
        GetComponent<Rigidbody>().isKinematic = false;
    }

    // Destroy enemy on death
    private void DestroyIt()
	{
        // Runs deathTime seconds after the kill, 5 by default.
        if (Singleton<Screens>.instance.michealBay)
        {
            PoolManager.instance.Spawn<PlanetExplode>().Init(transform.position, Quaternion.identity);
        }
        else
        {
            PoolManager.instance.Spawn<LaserExplosion>().Init(transform.position, Quaternion.identity);
        }

        // The star text shown by Death is hidden again before the object is removed.
        if (gameObject.name == "Star1" || gameObject.name == "Star2" || gameObject.name == "Star3")
        {
            starText.SetActive(false);
        }
        // Destroy enemy
        Destroy (gameObject);
	}

    IEnumerator BuildExclaim()
    {
        // Integer Random.Range excludes 6, giving 3 to 5 symbols appended to whatever text the
        // exclaim already holds.
        var numLetters = Random.Range(3, 6);
        while (numLetters > 0)
        {
            exclaim.text = exclaim.text + symbols[Random.Range(0, symbols.Length)];
            numLetters -= 1;
        }
        yield return null;
    }
    #endregion
}
