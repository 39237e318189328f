/*
 * Drives the player character: picks which character model and effects are active, turns input
 * into a velocity written straight onto the Rigidbody, and runs the boost, overheat, ground-pound
 * and front-collision rules. Start chooses a character from the Screens mode flags and swaps that
 * character's animator and particle systems into the shared fields. Update only records a jump
 * press. FixedUpdate does the ground check, jump, boost, ground pound and sideways motion. The
 * LimitVelocity coroutine, started in Awake, sets forward speed from speedChange, which Boost
 * writes, and from environmentInFront, which CheckFrontOfPlayer writes.
 */
using UnityEngine;
using System.Collections;
using AsciiImageEffect;
using DG.Tweening;

public class PlayerMovement : MonoBehaviour
{
	public GameObject dianaChar;
	public GameObject zordChar;
	public GameObject zordCharMesh;

	public GameObject starChar;
	public GameObject starCharMesh;

	public GameObject randomChar;
	public GameObject oldChar;
	public GameObject morinChar;

	public GameObject[] randomArray;

	/// <summary>
	/// Only used as the 0.3 s wait before the vibration reset in GroundParticles.
	/// </summary>
	const float isGroundedRayLength = 0.3f;

	[Header("Character Movement")]
	public float sidewaysSpeed = 1f;
	public float sidewaysMovement;
	public float cameraSideways;
	float sideSpeed;

	Vector3 input;

	/// <summary>
	/// Selects the forward speed in LimitVelocity: 1 is boost, 2 is normal. At the starting value
	/// of -1 no case matches, so input.z keeps its value until Boost first sets 1 or 2.
	/// </summary>
	internal int speedChange = -1;

	float airControl;
	public float airDownSpeed = 1f;
	public float airUpSpeed = 10f;
	public float jumpForce;
	public float damageToEnemy = 1f;

	public float confidenceDecrease = 5f;
	public float environmentalMovement = 5f;

	public bool grounded;
	public Transform groundPos;

	public bool groundPounding;
	public Vector3 groundPoundInput;

	public Animator animator;
	public Animator animatorZord;
	public Animator animatorStar;
	public Animator animatorMorin;

	[Header("Mechanic Boost Score for being sick")]
	public SkinnedMeshRenderer boomboxMesh;
	public GameObject boomboxMeshZord;
	public GameObject boomboxMeshZordTwo;
	public GameObject boomboxStar;

	[Header("Speed Boost Elements")]
	public Color boostCool;
	public Color boostUsed;
	public Color boostNotUsed;
	public bool boost;
	public bool boostCooldown;
	public ParticleSystem boostParticle;
	public ParticleSystem boostParticleZord;
	public ParticleSystem boostStar;
	public ParticleSystem boostMorin;
	public ParticleSystem boostRandom;
	public ParticleSystem boost1899;
	/// <summary>
	/// False while GroundParticles runs, so one landing cannot start a second ground-pound impact.
	/// </summary>
	internal bool particleBool = true;

	public bool zord = false;
	float blendShapeVal;

	[Header("Environmental Collision System")]
	public LayerMask layermask;
	/// <summary>
	/// These two latches make the overheat and low-boost sounds play once per episode, not every
	/// physics step.
	/// </summary>
	bool overHeat = true;
	bool lowBoost = true;
	/// <summary>
	/// environmentInFront is set by a hit with an enemy ahead and is consumed by LimitVelocity.
	/// environmental stays false while that push-back runs, which blocks jumping and boosting.
	/// </summary>
	bool environmentInFront;
	bool environmental = true;
	Vector3 globalInput;

	//particles
	public ParticleSystem water;
	public ParticleSystem groundPoundParticle;
	public ParticleSystem overheatParticle;
	public ParticleSystem overheatParticleZord;
	public ParticleSystem overheatParticleStar;
	public ParticleSystem overheatParticleRandom;
	public ParticleSystem overheatParticleMorin;
	public ParticleSystem overheatParticle1899;
	public ParticleSystem fistParticle1899;
	public ParticleSystem fistParticle;
	public ParticleSystem fistParticleZord;
	public ParticleSystem fistParticleStar;
	public ParticleSystem fistParticleMorin;
	public ParticleSystem fistParticleRandom;
	public ParticleSystem boostTrail;
	public ParticleSystem maxSpeedTrail;
	public ParticleSystem groundPoundTrail;
	public Color boostNormal;
	public Color boostDanger;

	//Target Mark
	public GameObject Target;

	//Warning UI Overlay
	public GameObject warning;
	public GameObject warningTwo;

	public LayerMask groundedLayermask;

	//SlowDown
	float forwardClamp;
	float sidewaysClamp;

	/// <summary>
	/// Grows while the boost bar sits full and unused. It is reset by boosting and ground pounding,
	/// and in hard mode it kills the player once it passes 0.75.
	/// </summary>
	float hardModeTimer;

	/// <summary>
	/// Looping boost sound and its end sound. Null means not playing, which lets Boost start each
	/// one once per boost.
	/// </summary>
	private PoolObject startBoost;
	private AudioClip endBoost;

	// A jump press, kept from the frame it happens in for the next physics step.
	bool jumpPressed;

	private void Awake()
	{
		// Started before Start runs and never stopped, so forward speed is controlled for the
		// whole life of the object.
		StartCoroutine("LimitVelocity");

		environmental = true;
		// Infinity means no slowdown is applied.
		forwardClamp = float.PositiveInfinity;
		sidewaysClamp = float.PositiveInfinity;

		startBoost = null;
		endBoost = null;
	}

	void Start()
	{
		// All random variants start hidden; ActivateRandomMode turns exactly one back on.
		for (int i = 0; i < randomArray.Length; i++)
		{
			randomArray[i].SetActive(false);
		}
		// Checked in priority order: the zord field or mech mode beats every other flag, and with
		// none set the default character is shown.
		if (Screens.instance.mechMode||zord)
		{
			ActivateZordMode();
		}
		else if (Screens.instance.starMode)
		{
			ActivateStarMode();
		}
		else if (Screens.instance.randomMode)
		{
			ActivateRandomMode();
		}
		else if (Screens.instance.morinMode)
		{
			ActivateMorinMode();
		}
		else if (Screens.instance.oldTimey)
		{
			Activate1899Mode();
		}
		else
		{
			zordChar.SetActive(false);
			dianaChar.SetActive(true);
			starChar.SetActive(false);
			morinChar.SetActive(false);
			oldChar.SetActive(false);
			randomChar.SetActive(false);
		}
		startBoost = null;
		endBoost = null;

		water.Stop();

		overheatParticle.Stop();
		groundPoundParticle.Stop();

		fistParticle.gameObject.SetActive(false);
		groundPoundTrail.gameObject.SetActive(false);
		maxSpeedTrail.gameObject.SetActive(false);
		boostTrail.gameObject.SetActive(false);

		warningTwo.SetActive(false);

		UIManager.instance.timeContainer.SetActive(false);
	}

	/// <summary>
	/// Swaps the zord character's particles and animator into the shared fields and clears the
	/// other mode flags, so later starMode checks in FixedUpdate and Boost do not apply.
	/// </summary>
	public void ActivateZordMode()
	{
		fistParticle = fistParticleZord;
		boostParticle = boostParticleZord;
		animator = animatorZord;
		overheatParticle = overheatParticleZord;
		zordChar.SetActive(true);
		dianaChar.SetActive(false);
		morinChar.SetActive(false);
		starChar.SetActive(false);
		Screens.instance.starMode = false;
		Screens.instance.randomMode = false;
		Screens.instance.oldTimey = false;
		Screens.instance.morinMode = false;
		randomChar.SetActive(false);
		oldChar.SetActive(false);
	}

	public void ActivateStarMode()
	{
		fistParticle = fistParticleStar;
		boostParticle = boostStar;
		animator = animatorStar;
		overheatParticle = overheatParticleStar;
		starChar.SetActive(true);
		dianaChar.SetActive(false);
		zordChar.SetActive(false);
		morinChar.SetActive(false);
		randomChar.SetActive(false);
		oldChar.SetActive(false);
	}
	public void ActivateRandomMode()
	{
		fistParticle = fistParticleRandom;
		animator = null;
		boostParticle = boostRandom;
		overheatParticle = overheatParticleRandom;
		starChar.SetActive(false);
		dianaChar.SetActive(false);
		zordChar.SetActive(false);
		morinChar.SetActive(false);
		randomChar.SetActive(true);
		oldChar.SetActive(false);
		// Random.Range with ints excludes the upper bound, so any index of the array can be
		// picked.
		randomArray[Random.Range(0, randomArray.Length)].SetActive(true);
		Screens.instance.randomMode = true;
	}
	public void ActivateMorinMode()
	{
		fistParticle = fistParticleMorin;
		animator = animatorMorin;
		boostParticle = boostMorin;
		overheatParticle = overheatParticleMorin;
		starChar.SetActive(false);
		dianaChar.SetActive(false);
		zordChar.SetActive(false);
		randomChar.SetActive(false);
		morinChar.SetActive(true);
		oldChar.SetActive(false);
	}

	/// <summary>
	/// The animator field is left as it is, so the previously assigned animator keeps receiving
	/// parameters.
	/// </summary>
	public void Activate1899Mode()
	{
		fistParticle = fistParticle1899;
		boostParticle = boost1899;
		overheatParticle = overheatParticle1899;
		starChar.SetActive(false);
		dianaChar.SetActive(false);
		zordChar.SetActive(false);
		randomChar.SetActive(false);
		morinChar.SetActive(false);
		oldChar.SetActive(true);
	}

	void Update()
	{
		// GetButtonDown is true only during the frame of the press, and FixedUpdate may not run in
		// that frame, so the press is latched until the next physics step.
		if (Input.GetButtonDown("Jump") && GameManager.instance.allowedToControl)
		{
			jumpPressed = true;
		}
	}

	void FixedUpdate()
	{
		//If a final boss character, then set the confidence to max.
		if (zord)
		{
			// Rewritten every step, so a zord player stays at full confidence and stage 5.
			GameManager.instance.confidence = 125f;
			GameManager.instance.currentState = GameManager.State.stage5;
		}
		if (Screens.instance.mechMode||zord)
		{
			if (boost)
			{
				boomboxMeshZord.SetActive(true);
				zordCharMesh.SetActive(false);
				boomboxMeshZordTwo.SetActive(false);
			}
			else
			{
				boomboxMeshZord.SetActive(false);
				zordCharMesh.SetActive(true);
				boomboxMeshZordTwo.SetActive(true);
			}
		}
		
		if (Screens.instance.starMode)
		{
			if (boost)
			{
				boomboxStar.SetActive(true);
				starCharMesh.SetActive(false);
			}
			else
			{
				boomboxStar.SetActive(false);
				starCharMesh.SetActive(true);
			}
		}

		//Lifetime of Boosting
		boostParticle.startLifetime = UIManager.instance.boostBar / UIManager.instance.boostBarMax / 2f;

		if (GameManager.instance.allowedToControl)
		{
			CheckFrontOfPlayer();
			
			UIManager.instance.timeContainer.SetActive(true);

			Target.SetActive(!grounded);
			RaycastHit hit;
			// Casts along the same local-space dive vector that GroundPound uses, so the target
			// marks roughly where a dive would land.
			if (Physics.Raycast(transform.position, new Vector3(0, -100, 60), out hit))
			{
				Target.transform.position = hit.point + new Vector3(0f, 1f, 0f);
			}
			//if there is no hit, then reset the target position
			else if (hit.distance == 0)
			{
				Target.transform.position = new Vector3(0, 0, 0);
			}
			//set active false of target if platform is too near for him
			if (Physics.Raycast(transform.position, new Vector3(0, -100, 60), out hit, 12f))
			{
				Target.SetActive(false);
			}
			else
			{
				Target.SetActive(true);
			}
				grounded = Physics.Linecast(transform.position, groundPos.position, groundedLayermask);
			if (!Screens.instance.starMode && !Screens.instance.staticMode)
			{
			
				animator.SetBool("Grounded", grounded);
				animator.SetFloat("ForwardSpeed", GameManager.instance.multiplier - 3);
				animator.SetFloat("HorizontalSpeed", sidewaysMovement);

			}

			if (jumpPressed && environmental && GameManager.instance.allowedToControl && !groundPounding)
			{
				if (grounded)
				{
					input.y = 0;
					// Vertical velocity is zeroed before the impulse, so the jump height does not
					// depend on how fast the player was falling.
					GetComponent<Rigidbody>().velocity = new Vector3(GetComponent<Rigidbody>().velocity.x, 0f, GetComponent<Rigidbody>().velocity.z);

					if (Screens.instance.jumpMode)
					{
						GetComponent<Rigidbody>().AddRelativeForce(Vector3.up * jumpForce * 3, ForceMode.Impulse);
					}
					else
					{
						GetComponent<Rigidbody>().AddRelativeForce(Vector3.up * jumpForce, ForceMode.Impulse);
					}

					grounded = false;
				}

				// Cleared even when not grounded.
				grounded = false;
			}

			Boost();

			sidewaysMovement = Input.GetAxis("Horizontal");
			airControl = Input.GetAxis("Boost");

			if (boost && !groundPounding)
			{
				boostTrail.gameObject.SetActive(true);
				groundPoundTrail.gameObject.SetActive(false);
				maxSpeedTrail.gameObject.SetActive(false);
			}
			else if (groundPounding)
			{
				groundPoundTrail.gameObject.SetActive(true);
				maxSpeedTrail.gameObject.SetActive(false);
				boostTrail.gameObject.SetActive(false);
			}
			else if (GameManager.instance.currentState == GameManager.State.stage5)
			{
				boostTrail.gameObject.SetActive(false);
				maxSpeedTrail.gameObject.SetActive(true);
				groundPoundTrail.gameObject.SetActive(false);
			}
			else
			{
				groundPoundTrail.gameObject.SetActive(false);
				maxSpeedTrail.gameObject.SetActive(false);
				boostTrail.gameObject.SetActive(false);
			}

			if (grounded)
			{
				fistParticle.gameObject.SetActive(false);

				// The current vertical velocity is copied into input so that gravity and jump
				// impulses survive the full velocity overwrite below.
				input.y = GetComponent<Rigidbody>().velocity.y;

				if (groundPounding && particleBool)
				{
					StartCoroutine(GroundParticles());
					groundPounding = false;
				}
			}
			else
			{
				input.y = GetComponent<Rigidbody>().velocity.y;

				// A positive Boost axis starts a ground pound and a negative one boosts.
				// GroundPoundHeight blocks the pound when ground lies within 10 units below.
				if (airControl > 0.2 && !grounded && !groundPounding && !GroundPoundHeight())
				{
					groundPounding = true;
					if (!Screens.instance.starMode && !Screens.instance.staticMode)
					{
						animator.SetBool("GroundPound", true);
					}
					StartCoroutine(GroundPound());
				}
			}

			//Left and Right Movement
			if (sidewaysMovement != 0f)
			{
				// Eases toward the target speed. With a 0.02 s step the factor is 0.12, closing
				// 12% of the gap each step.
				sideSpeed = Mathf.Lerp(sideSpeed, sidewaysMovement * sidewaysSpeed, Time.deltaTime * 6);
			}
			else
			{
				sideSpeed = Mathf.Lerp(sideSpeed, 0f, Time.deltaTime * 6);
			}

			input.x = Mathf.Clamp(sideSpeed, -sidewaysClamp, sidewaysClamp);

			// During a pound the input is ignored: the player hovers for 0.1 s with zero velocity,
			// then dives along groundPoundInput in local space.
			if (groundPounding && !grounded)
			{
				globalInput = transform.TransformVector(groundPoundInput);
			}
			else
			{
				globalInput = transform.TransformVector(input);
			}

			// Replaces the whole velocity every step. Horizontal physics forces do not persist;
			// only the vertical part is carried through input.y.
			GetComponent<Rigidbody>().velocity = globalInput;

			forwardClamp = float.PositiveInfinity;
			sidewaysClamp = float.PositiveInfinity;
		}
		// The latch is cleared every step, so a press made while control is disabled does not fire
		// later.
		jumpPressed = false;
	}

	public void SlowDownMovement(float forwardLimit, float sideLimit)
	{
		forwardClamp = forwardLimit;
		sidewaysClamp = sideLimit;
	}

	/// <summary>
	/// The wait of 0.001 s acts as roughly one frame. An enemy hit ahead first holds input.z at
	/// environmentalMovement for 0.1 s with jumping and boosting blocked.
	/// </summary>
	private IEnumerator LimitVelocity()
	{
		while (true)
		{
			if (GameManager.instance.allowedToControl)
			{
				while (environmentInFront)
				{
					environmental = false;
					input.z = environmentalMovement;

					yield return new WaitForSeconds(0.1f);

					environmentInFront = false;
				}

				switch (speedChange)
				{
					//boost
					case 1:
						// Boost speed is 1.75 times speedTotal, clamped to 0..forwardClamp:
						// speedTotal 20 gives 35, or 10 under a forwardClamp of 10.
						input.z = Mathf.Clamp(GameManager.instance.speedTotal * 1.75f, 0, forwardClamp);
						break;
					//normal
					case 2:
						input.z = Mathf.Clamp(GameManager.instance.speedTotal, 0, forwardClamp);
						break;
					//environment
					case 3:
						input.z = 0;
						break;
				}

				yield return new WaitForSeconds(0.001f);
				environmental = true;

			}
			yield return new WaitForSeconds(0.001f);
		}
	}

	void Boost()
	{
		// Each call takes exactly one branch: boosting, holding boost with an empty bar
		// (overheat), idle with the cooldown ready (refill), or cooling down.
		if (Input.GetAxis("Boost") < 0 && UIManager.instance.boostBar > 0 && environmental && boostCooldown && !groundPounding)
		{
			boost = true;
			hardModeTimer = 0f;

			UIManager.instance.speedLinesBoost = true;

			if (zord || Screens.instance.boostMode)
			{
				UIManager.instance.boostBar = UIManager.instance.boostBar;
			}
			else
			{
				// Drains 0.8 per physics step; in zord or boost mode the bar does not drain.
				UIManager.instance.boostBar -= .8f;
			}

			if (UIManager.instance.boostBar < 150f)
			{
				UIManager.instance.boostBarMat.color = boostUsed;
			}
			else
			{
				UIManager.instance.boostBarMat.color = boostCool;
			}

			if (!Screens.instance.starMode && !Screens.instance.staticMode)
			{
				animator.SetBool("Boost", true);
			}

			speedChange = 1;
			warningTwo.SetActive(false);

			if (startBoost == null)
			{
				if (endBoost != null)
				{
					// Clearing the end sound lets the next release play it again.
					endBoost = null;
				}

				startBoost = AudioManager.instance.PlayLoop2D(AudioManager.instance.startBoost, transform.position, transform.rotation, transform);
			}
		}
		else if (Input.GetAxis("Boost") < 0 && UIManager.instance.boostBar <= 0 && environmental && boostCooldown)
		{
			boost = false;
			UIManager.instance.speedLinesBoost = false;

			if (!Screens.instance.starMode && !Screens.instance.staticMode)
			{
				animator.SetBool("Boost", false);
			}

			speedChange = 2;
			// Called only when boost is held with an empty bar; BoostOverheat turns boostCooldown
			// off for 2 s, which routes later calls to the cooling-down branch.
			StartCoroutine(BoostOverheat());
			warning.SetActive(false);

		}
		else if (boostCooldown)
		{
			boost = false;
			UIManager.instance.speedLinesBoost = false;

			UIManager.instance.boostBarMat.color = boostCool;
			if (!Screens.instance.starMode && !Screens.instance.staticMode)
			{
				animator.SetBool("Boost", false);
			}

			if (UIManager.instance.boostBar >= UIManager.instance.boostBarMax)
			{
				UIManager.instance.boostBar = UIManager.instance.boostBarMax;

				// In FixedUpdate deltaTime is the fixed step. At 0.02 s each step adds 0.008, so
				// the 0.75 limit is passed after about 94 steps, close to 1.9 s of a full bar.
				hardModeTimer += Time.deltaTime * 0.4f;

				if (Screens.instance.hardMode && hardModeTimer > 0.75f)
				{
					GetComponent<Player>().Death();
				}
			}
			else
			{
				// Refills 1.2 per step and is capped at boostBarMax above.
				UIManager.instance.boostBar += 1.2f;
			}

			speedChange = 2;

			// endBoost stays set until the next boost starts, so the end sound plays once per
			// release.
			if (startBoost != null && endBoost == null)
			{
				PoolManager.instance.DeSpawn(startBoost);
				startBoost = null;

				endBoost = AudioManager.instance.PlayOneShot2D(AudioManager.instance.endBoost, transform.position, transform.rotation);
			}
		}
		else if (!boostCooldown)
		{
			UIManager.instance.boostBar += 1.2f;

			UIManager.instance.boostBarMat.color = boostNotUsed;

			if (startBoost != null && endBoost == null)
			{
				PoolManager.instance.DeSpawn(startBoost);
				startBoost = null;

				endBoost = AudioManager.instance.PlayOneShot2D(AudioManager.instance.endBoost, transform.position, transform.rotation);
			}
		}
		else if (groundPounding || !particleBool)
		{
			boost = true;
		}

		// boost is also held true by the ground-pound coroutines, so the particles show during
		// pounds.
		boostParticle.gameObject.SetActive(boost);

		if (UIManager.instance.boostBar < 150f)
		{
			boostParticle.startColor = boostDanger;
			warning.SetActive(true);

			// The low-boost sound plays once each time the bar drops below 150 and is re-armed
			// once it is back above.
			if (lowBoost == true)
			{
				AudioManager.instance.PlayOneShot2D(AudioManager.instance.lowBoost, transform.position, transform.rotation);
				lowBoost = false;
			}

		}
		else
		{
			boostParticle.startColor = boostNormal;
			warning.SetActive(false);
			lowBoost = true;
		}

		if (boost)
		{
			// Blend shape is fully on while boosting. It eases to 0 slowly during overheat
			// (deltaTime / 2) and faster otherwise (deltaTime * 2).
			blendShapeVal = 100;
		}
		else if (!boostCooldown)
		{
			blendShapeVal = Mathf.Lerp(blendShapeVal, 0f, Time.deltaTime / 2);
			warningTwo.SetActive(true);
			warning.SetActive(false);

			if (overHeat == true)
			{

				PoolObject overheat = AudioManager.instance.PlayOneShot2DPool(AudioManager.instance.overHeat, transform.position, transform.rotation);
				overheat.GetComponent<AudioSource>().pitch = 1f;
				overHeat = false;
			}

		}
		else
		{
			blendShapeVal = Mathf.Lerp(blendShapeVal, 0f, Time.deltaTime * 2);
			warningTwo.SetActive(false);
			overHeat = true;
		}

		if (!Screens.instance.mechMode && !zord && !Screens.instance.morinMode)
		{
			// Only the characters that use boomboxMesh have the blend shape driven.
			boomboxMesh.SetBlendShapeWeight(0, blendShapeVal);
		}
	}

	void CheckFrontOfPlayer()
	{
		RaycastHit hit;
		// Looks for an object on layermask in a 0.5-radius sphere up to 1 unit ahead.
		if (Physics.SphereCast(transform.position, .5f, transform.forward, out hit, 1.0f, layermask))
		{
			if (hit.transform.gameObject.tag == "Boss")
			{
				BigBadRobot enemy = hit.transform.gameObject.GetComponent<BigBadRobot>();
				enemy.Winner();
				// Returning here also skips the ground-pound check below.
				return;
			}
			// Boosting or pounding damages enemies and obstacles; otherwise the hit object is
			// pushed and, for an enemy, the player loses confidence.
			if (boost || groundPounding)
			{
					//enemy
					if (hit.transform.gameObject.tag == "Enemy" || hit.transform.gameObject.tag == "Obstacle")
					{
						Enemy enemy = hit.transform.gameObject.GetComponent<Enemy>();
						enemy.OnHit(damageToEnemy);
					}
			}
			else
			{
				//environment
				EnvironmentalObstacle enemy = hit.transform.gameObject.GetComponent<EnvironmentalObstacle>();
				enemy.StopPathing();
				//Lose confidence
				if (hit.transform.gameObject.tag == "Enemy")
				{
					enemy.PushEnemy();
					GetComponent<Player>().OnHit(confidenceDecrease);
					AudioManager.instance.PlayOneShotVO(AudioManager.instance.negativeCallouts, transform.position, transform.rotation, 1);
					UIManager.instance.SpawnConNegFeed();

					// Picked up by LimitVelocity, which applies the push-back speed for 0.1 s.
					environmentInFront = true;
				}
				else if(hit.transform.gameObject.tag == "Obstacle")
				{
					enemy.PushObstacle();
				}
			}
		}

		// While pounding, a wider downward sphere (radius 0.8, 1.5 units) pushes obstacles beneath
		// the player.
		if (groundPounding && Physics.SphereCast(transform.position, .8f, -transform.up, out hit, 1.5f, layermask))
		{
			EnvironmentalObstacle enemy = hit.transform.gameObject.GetComponent<EnvironmentalObstacle>();
			enemy.StopPathing();

			if (hit.transform.gameObject.tag == "Obstacle")
			{
				enemy.PushObstacle();
			}
		}
	}

	void OnCollisionExit(Collision coll)
	{
		if (coll.gameObject.tag == "Water")
		{
			if (water.isPlaying)
			{
				water.Stop();
			}
		}
	}

	void OnCollisionEnter(Collision coll)
	{
		if (coll.gameObject.tag == "Water")
		{
			if (water.isStopped)
			{
				water.Play();
			}
		}
	}

	/// <summary>
	/// Runs in two phases: 0.1 s of hovering, then the dive. boost stays true for 5 s so the player
	/// counts as boosting for damage in CheckFrontOfPlayer.
	/// </summary>
	IEnumerator GroundPound()
	{
		groundPounding = true;
		hardModeTimer = 0f;

		fistParticle.gameObject.SetActive(true);
		
		groundPoundInput = new Vector3(0, 0, 0);
		yield return new WaitForSeconds(.1f);
		boost = true;
		groundPoundInput = new Vector3(0, -100, 60);
		if (!Screens.instance.starMode && !Screens.instance.staticMode)
		{
			animator.SetBool("GroundPound", false);
		}

		// Small 2-unit hit around the player at the start of the dive; the landing in
		// GroundParticles uses 25 units.
		Collider[] colls = Physics.OverlapSphere(transform.position, 2f);
		foreach (Collider coll in colls)
		{
			if (coll.gameObject.tag == "Enemy" || coll.gameObject.tag == "Obstacle")
			{
				Enemy enemy = coll.gameObject.GetComponent<Enemy>();

				Vector3 heading = coll.transform.position - transform.position;
				float distance = heading.magnitude;
				Vector3 direction = heading / distance; // This is now the normalized direction.

				enemy.OnHit(damageToEnemy, direction);
			}
		}
		
		hardModeTimer = 0f;

		yield return new WaitForSeconds(5f);
		boost = false;
	}

	/// <summary>
	/// True when anything lies within 10 units straight down, which is too low to start a pound.
	/// </summary>
	bool GroundPoundHeight ()
	{
		return Physics.Raycast(transform.position, Vector3.down, 10f);
	}

	/// <summary>
	/// The landing impact: shake, particles, sound and damage within 25 units, then a further 1 s
	/// of boost through AfterGroundPound.
	/// </summary>
	IEnumerator GroundParticles()
	{
		hardModeTimer = 0f;

		Camera.main.GetComponent<CameraScript>().Shake(4f, 0.1f);
		fistParticle.gameObject.SetActive(false);
		particleBool = false;

		PlayerVibration.instance.Impact();

		groundPoundParticle.Play();
		AudioManager.instance.PlayOneShot2D(AudioManager.instance.groundPound, transform.position, Quaternion.identity);

		yield return new WaitForSeconds(0.01f);

		groundPoundParticle.Stop();

		groundPounding = false;

		Collider[] colls = Physics.OverlapSphere(transform.position, 25f);
		foreach (Collider coll in colls)
		{
			if (coll.gameObject.tag == "Enemy" || coll.gameObject.tag == "Obstacle")
			{
				Enemy enemy = coll.gameObject.GetComponent<Enemy>();

				Vector3 heading = coll.transform.position - transform.position;
				float distance = heading.magnitude;
				Vector3 direction = heading / distance; // This is now the normalized direction.

				enemy.OnHit(damageToEnemy, direction);
			}
		}

		// The explosion sound plays at most once, and only when at least one enemy or obstacle was
		// in range.
		foreach (Collider coll in colls)
		{
			if (coll.gameObject.tag == "Enemy" || coll.gameObject.tag == "Obstacle")
			{
				AudioManager.instance.PlayOneShot3D(AudioManager.instance.explosion, transform.position, Quaternion.identity);
				break;
			}
		}

		StartCoroutine(AfterGroundPound());

		// Re-armed before the final wait, so the next landing can trigger an impact.
		particleBool = true;

		yield return new WaitForSeconds(isGroundedRayLength);
		PlayerVibration.instance.Reset();
	}

	/// <summary>
	/// In hard mode, overheating kills the player; otherwise boosting is blocked for 2 s while the
	/// overheat particles play.
	/// </summary>
	IEnumerator BoostOverheat ()
	{
		if (Screens.instance.hardMode)
		{
			GetComponent<Player>().Death();
		}

		boostCooldown = false;
		overheatParticle.Play();
		yield return new WaitForSeconds(2f);
		overheatParticle.Stop();
		boostCooldown = true;
	}

	void OnDestroy ()
	{
		startBoost = null;
		endBoost = null;
	}

	IEnumerator AfterGroundPound()
	{
		boost = true;
		yield return new WaitForSeconds(1f);
		boost = false;
	}
}
