/*
 * Runs a multi-stage boss fight. Stage calls start coroutines that pump the arms, fire meteors and
 * eye lasers, move the boss up or down, transform the player, warp to a space arena and at last
 * blow the boss apart. Update turns shared state into motion each frame: handMovement picks the
 * arm rotation, downSpeed feeds the rigidbody's vertical velocity, and punching drives two front
 * fists lerping between the boss and the player. Each SetStage body runs at most once, guarded by
 * its own flag. Winner clears isAlive, which halts Update after the arm step, and FinishLevel
 * hands over to BossEnd before destroying the boss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BigBadRobot : MonoBehaviour
{
    [Header("Position")]
    public Transform stopPos;
    public Transform mouthPos;

    [Header("Boss")]
    public SkinnedMeshRenderer bossMesh;

    [Header("Laser Material")]
    public Material baseMaterial;
    public Material white;
    public Material endMaterial;

    [Header("Laser")]
    public GameObject laser;
    public float timeLaserHides;
    public Transform[] eyes;
    public float spanDistance;

    [Header("Left Arm")]
    public Transform leftBarrel;
    public Transform left;
    public Transform leftArm;
    public Transform leftFore;
    public Transform leftHand;

    [Header("Right Arm")]
    public Transform rightBarrel;
    public Transform right;
    public Transform rightArm;
    public Transform rightFore;
    public Transform rightHand;

    [Header("Front Arms")]
    public Transform frontRight;
    public Transform frontLeft;

    [Header("Space Material")]
    public Material space;

    [Header("Ememy")]
    public GameObject enemyPrefab;
    public GameObject cassettePrefab;

    [Header("Clouds")]
    public GameObject[] clouds;

    [Header("Boss End")]
    public BossEnd bossEnd;

    [Header("Transformation Particle")]
    public ParticleSystem transformParticle;

    [Header("Particles")]
    public ParticleSystem mouthParticle;
    public ParticleSystem rightParticle;
    public ParticleSystem leftParticle;

    [Header("Shattered Robot")]
    public GameObject shatteredRobot;

    /// <summary>
    /// Set by PumpItUp to "left" or "right". Update rotates the arm bones a fixed step each frame
    /// for that value, and null or any other value leaves the arms still.
    /// </summary>
    private string handMovement;

    private float timer;
    private float pumpTimer;

    private bool isAlive = true;

    private int from;
    private int to;

    private float lerpTimer;
    /// <summary>
    /// Vertical velocity that Update applies while the boss is still more than 50 units short of
    /// stopPos. The transition coroutines set it to -100 or 100, then back to 0.
    /// </summary>
    private float downSpeed;

    /// <summary>
    /// Each flag lets its matching SetStage body run once, so entering a trigger again cannot
    /// restart the same coroutines.
    /// </summary>
    private bool triggered;
    private bool triggered2;
    private bool triggered3;
    private bool triggered4;
    private bool triggered5;
    private bool triggered6;

    private Rigidbody player;

    /// <summary>
    /// Holds the marker from the current ShootLaser cycle, so SetStage6 and Winner can despawn one
    /// left mid-cycle.
    /// </summary>
    public LaserTarget laserTarget;

    /// <summary>
    /// Fist home positions captured by PunchForward. Only their x is reused as the punch's lateral
    /// base.
    /// </summary>
    private Vector3 startPos;
    private Vector3 startPosLeft;

    /// <summary>
    /// Grows by 0.08 every punching frame, so the right punch speeds up. It is reset to 0.08 only
    /// when the fist has returned.
    /// </summary>
    private float speed = 0.08f;
    private bool forward = true;
    private bool forward2 = true;

    private float speedLeft = 0.08f;
    private bool leftForward = true;
    private bool leftForward2 = true;

    private bool punching;
    private bool punchingRightForward;
    private bool punchingLeftForward;

    private float punchLerpTimer;
    private float punchLerpTimer2;

    private float punchLeftLerpTimer;
    private float punchLeftLerpTimer2;

    /// <summary>
    /// Sideways offset chosen after each return: 15 or 0 for the right fist, -15 or 0 for the left.
    /// </summary>
    private float moveLeft;
    private float moveRight;

    void Start()
    {
        // The player's rigidbody is cached because Update copies its z velocity so the boss keeps
        // pace.
        player = Singleton<GameManager>.instance.player.GetComponent<Rigidbody>();
    }

    void Update()
    {
        timer -= Time.deltaTime;
        pumpTimer += Time.deltaTime;

        // The arms pump only at normal time scale. The two cases turn most bones by opposite
        // amounts, so alternating phases swing the arms back and forth.
        if(Time.timeScale == 1)
        {
            switch (handMovement)
            {
                case "left":
                    leftArm.Rotate(5, 0, 0);
                    leftFore.Rotate(-5, 0, 0);
                    leftHand.Rotate(0, 5, 0);

                    rightArm.Rotate(-5, 0, 0);
                    rightFore.Rotate(7, 0, 0);
                    rightHand.Rotate(0, 5, 0);
                    break;

                case "right":
                    leftArm.Rotate(-5, 0, 0);
                    leftFore.Rotate(5, 0, 0);
                    leftHand.Rotate(0, -6, 0);

                    rightArm.Rotate(5, 0, 0);
                    rightFore.Rotate(-7, 0, 0);
                    rightHand.Rotate(0, -5, 0);
                    break;
            }
        }
        

        // After Winner nothing below runs: no movement and no punches.
        if(!isAlive)
        {
            return;
        }

        // This is the z gap to stopPos. At zero or below the boss has reached the stop point. For
        // example, stopPos z 1000 and boss z 960 give 40, which falls in the 50-unit band below
        // and stops the attacks.
        if (stopPos.position.z - transform.position.z <= 0) //Stop moving if near the stop point
        {
            gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
        else if(stopPos.position.z - transform.position.z <= 50) //Stop all attacks when near the stop point
        {
            // This runs every frame inside the 50-unit band, so any coroutine a stage starts there
            // is stopped on the next frame. The arms stop with the pump.
            StopAllCoroutines();
            handMovement = null;
        }
        else if (transform.position.z <= stopPos.position.z && triggered) //Make the boss float down smoothly as the player approaches
        {
            gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0, downSpeed, player.velocity.z);
        }

        // The lerp step is unscaledDeltaTime * 0.1 * speed, and speed rises 0.08 per frame. At 60
        // fps the steps add up to 1 after about 120 frames (about 2 s). speed is not reset at the
        // far end, so the return is much quicker.
        if(punching && Time.timeScale == 1) //Punch toward the player right hand
        {
            punchLerpTimer += Time.unscaledDeltaTime * 0.1f * speed;
            speed = speed + 0.08f;
            if (forward) //Forward punch
            {
                // The fist travels from 75 units short of the boss's z to 25 past the player's z,
                // 3 above the laser. Both ends are recomputed every frame, so they follow the
                // moving boss, player and laser.
                frontRight.position = Vector3.Lerp(new Vector3(startPos.x, laser.transform.position.y + 3, transform.position.z - 75), new Vector3(startPos.x + moveRight, laser.transform.position.y + 3, Singleton<GameManager>.instance.player.transform.position.z + 25), punchLerpTimer);
                rightParticle.Play();

                if(punchLerpTimer >= 1)
                {
                    rightParticle.Stop();
                    punchLerpTimer = 0f;
                    forward = false;
                }
            }

            // This is not an else: on the frame the forward leg ends, the timer is already 0, so
            // this places the fist at the player end in the same frame.
            if (!forward) //Backward punch
            {
                frontRight.position = Vector3.Lerp(new Vector3(startPos.x + moveRight, laser.transform.position.y + 3, Singleton<GameManager>.instance.player.transform.position.z + 25), new Vector3(startPos.x, laser.transform.position.y + 3, transform.position.z - 75), punchLerpTimer);

                if(punchLerpTimer >= 1)
                {
                    // The integer Random.Range excludes its upper bound, so this is 0 or 1, giving
                    // an even chance that the next punch is shifted 15 along x.
                    int dir = Random.Range(0, 2);
                    if(dir == 0)
                    {
                        moveRight = 15;
                    } 
                    else
                    {
                        moveRight = 0;
                    }

                    punchLerpTimer = 0;
                    speed = 0.08f;
                    forward = true;
                }
            }
        }

        
        // The left fist mirrors the right one, but speedLeft grows 0.15 per frame, so a forward
        // leg takes about 90 frames at 60 fps. It rides 7 above the laser, and its offset is to
        // the other side.
        if(punching && Time.timeScale == 1) //Punch toward the player left hand
        {
            punchLeftLerpTimer += Time.unscaledDeltaTime * 0.1f * speedLeft;
            speedLeft = speedLeft + 0.15f;
            if (leftForward) //Forward punch
            {
                frontLeft.position = Vector3.Lerp(new Vector3(startPosLeft.x, laser.transform.position.y + 7, transform.position.z - 75), new Vector3(startPosLeft.x + moveLeft, laser.transform.position.y + 7, Singleton<GameManager>.instance.player.transform.position.z + 25), punchLeftLerpTimer);
                leftParticle.Play();

                if (punchLeftLerpTimer >= 1)
                {
                    leftParticle.Stop();
                    punchLeftLerpTimer = 0f;
                    leftForward = false;
                }
            }

            if (!leftForward) //Backward Punch
            {
                frontLeft.position = Vector3.Lerp(new Vector3(startPosLeft.x + moveLeft, laser.transform.position.y + 7, Singleton<GameManager>.instance.player.transform.position.z + 25), new Vector3(startPosLeft.x, laser.transform.position.y + 7, transform.position.z - 75), punchLeftLerpTimer);

                if (punchLeftLerpTimer >= 1)
                {
                    int dir = Random.Range(0, 2);
                    if (dir == 0)
                    {
                        moveLeft = -15;
                    }
                    else
                    {
                        moveLeft = 0;
                    }

                    punchLeftLerpTimer = 0;
                    speedLeft = 0.08f;
                    leftForward = true;
                }
            }
        }
    }

    /// <summary>
    /// The first stage only starts the pump and meteors. Nothing is stopped, since nothing is
    /// running yet.
    /// </summary>
    public void SetStage() //Just do stuff
    {
        if(!triggered)
        {
            triggered = true;
            StartCoroutine(PumpItUp());
            StartCoroutine(ShootMeteors());
        }
    }

    public void SetStage2()
    {
        if(!triggered2)
        {
            triggered2 = true;
            // The stage-one loops are cleared first, so restarting them here does not leave
            // duplicates running.
            StopAllCoroutines();
            // A pos of -80 sets the end point 80 units above the current height, and the boss
            // rises at 100 until it passes it.
            StartCoroutine(TransitionPositionUp(-80));
            StartCoroutine(PumpItUp());
            StartCoroutine(ShootMeteors());
            StartCoroutine(ShootLaser());
        }
    }

    public void SetStage3()
    {
        if(!triggered3)
        {
            triggered3 = true;
            // The descent only moves the boss while Update's velocity branch applies; the
            // stage-two loops keep running alongside it.
            StartCoroutine(TransitionPositionDown(300));
        }
    }

    public void SetStage4()
    {
        if(!triggered4)
        {
            triggered4 = true;
            StartCoroutine(TransitionPositionDown(35));
        }
    }

    /// <summary>
    /// No coroutine is started here; the change itself is left to the player's Player and
    /// PlayerMovement components.
    /// </summary>
    public void SetStage5() //Player transforms into Zord
    {
        if(!triggered5)
        {
            triggered5 = true;

            transformParticle.Play();
            PoolObject transformationSound = Singleton<AudioManager>.instance.PlayOneShot2DPool(Singleton<AudioManager>.instance.transformation, transform.position, Quaternion.identity);
            transformationSound.GetComponent<AudioSource>().pitch = 1;
            Singleton<GameManager>.instance.player.GetComponent<Player>().MakeThePlayerAZord();
            Singleton<GameManager>.instance.player.GetComponent<PlayerMovement>().ActivateZordMode();
        }
    }

    public void SetStage6() //Player warps to space
    {
        if(!triggered6)
        {
            triggered6 = true;

            // Every coroutine is cleared here, and ShootLaser is started again later by
            // PunchForward.
            transformParticle.Stop();

            // Stops the attack loops, so a laserTarget left mid-cycle is despawned here rather
            // than by ShootLaser. The arms stop with the pump.
            StopAllCoroutines();
            handMovement = null;

            if(laserTarget != null)
            {
                PoolManager.instance.DeSpawn(laserTarget);
            }

            StartCoroutine(WarpToSpace());
        }
    }

    /// <summary>
    /// Coroutines are stopped first so ShootLaser cannot touch laserTarget after it is despawned.
    /// FinishLevel is started last so that stop does not cancel it.
    /// </summary>
    public void Winner() //Blow the boss up
    {
        StopAllCoroutines();

        PlayerVibration.instance.Impact();
        Camera.main.GetComponent<CameraScript>().Shake(5f, 0.1f);
        PoolManager.instance.Spawn<PlanetExplode>().Init(transform.position, Quaternion.identity);

        Singleton<AudioManager>.instance.PlayOneShot2D(Singleton<AudioManager>.instance.hits, transform.position, Quaternion.identity);

        if (laserTarget != null)
        {
            PoolManager.instance.DeSpawn(laserTarget);
        }

        laser.SetActive(false);
        isAlive = false;
        // The body is made dynamic without gravity, so the impulse along +z flings it in a
        // straight line.
        GetComponent<Rigidbody>().useGravity = false;
        GetComponent<Rigidbody>().isKinematic = false;
        GetComponent<Rigidbody>().AddForce(0, 0, 1000, ForceMode.Impulse);
        StartCoroutine(FinishLevel());
    }

    /// <summary>
    /// Spawns 200 explosions, one per frame, each offset by a random whole number from -500 to 499
    /// on every axis. Then it swaps the boss mesh for the shattered model and pushes each piece
    /// outward, one per frame. Finally it notifies BossEnd and destroys the boss.
    /// </summary>
    IEnumerator FinishLevel()
    {
        yield return new WaitForSeconds(1);
        Singleton<AudioManager>.instance.PlayLoop2D(Singleton<AudioManager>.instance.bigAssExplosion, transform.position, Quaternion.identity, Singleton<GameManager>.instance.transform);

        for (int i = 0; i < 200; i++)
        {
            PoolManager.instance.Spawn<PlanetExplode>().Init(transform.position + Vector3.forward * Random.Range(-500, 500) + Vector3.up * Random.Range(-500, 500) + Vector3.right * Random.Range(-500, 500), Quaternion.identity);
            yield return null;
        }

        PoolManager.instance.Spawn<BigAssExplosion>().Init(transform.position, Quaternion.identity);
        bossMesh.enabled = false;

        GameObject shattered = Instantiate(shatteredRobot, transform.position, Quaternion.identity);
        foreach (Transform child in shattered.transform) //Make the robot explode 
        {
            // The offset is divided by its length to get a unit direction, so every piece gets the
            // same 250 impulse away from the boss centre.
            Vector3 heading = child.position - transform.position;
            float distance = heading.magnitude;
            Vector3 direction = heading / distance;

            child.gameObject.GetComponent<Rigidbody>().AddForce(direction * 250, ForceMode.Impulse);
            yield return null;
        }

        bossEnd.Init(transform.position);
        Destroy(gameObject);
    }

    /// <summary>
    /// Waiting one frame lets SetStage6 finish first. Time scale is 0 only during this setup:
    /// SpawnOutEnemies runs synchronously up to its first yield and sets it back to 1 before this
    /// method ends.
    /// </summary>
    IEnumerator WarpToSpace()
    {
        //Setting stuff
        yield return null;
        Time.timeScale = 0;
        Singleton<GameManager>.instance.mainCam.GetComponent<Skybox>().material = space;
        laser.SetActive(true);
        left.gameObject.SetActive(false);
        right.gameObject.SetActive(false);
        frontLeft.gameObject.SetActive(true);
        frontRight.gameObject.SetActive(true);
        // Places the boss at a fixed scale and world position for the space arena.
        transform.localScale = new Vector3(118, 140, 118);
        transform.position = new Vector3(6, -223.6f, 2371.9f);

        foreach (GameObject cloud in clouds)
        {
            cloud.SetActive(false);
        }

        StartCoroutine(SpawnOutEnemies());
        StartCoroutine(PunchForward());
    }

    /// <summary>
    /// After 1.5 s it restarts the eye lasers and records the fist home positions, and only then
    /// enables punching, so Update never lerps from unset positions.
    /// </summary>
    IEnumerator PunchForward()
    {
        yield return new WaitForSeconds(1.5f);

        StartCoroutine(ShootLaser());

        startPos = frontRight.position;
        startPosLeft = frontLeft.position;

        punching = true;
        yield return null;

    }

    /// <summary>
    /// Alternates an enemy and a cassette every 0.4 s while the boss is alive, tinting the mouth
    /// particles red for 0.1 s at each spawn. It first sets the mesh's first blend shape to weight
    /// 50.
    /// </summary>
    IEnumerator SpawnOutEnemies() //Spit enemies and cassettes out of the mouth
    {
        Time.timeScale = 1;
        int i = 0;

        bossMesh.SetBlendShapeWeight(0, 50);

        while (isAlive)
        {
            yield return new WaitForSeconds(0.3f);
            mouthParticle.startColor = Color.red;

            if (i == 0)
            {
                Instantiate(enemyPrefab, mouthPos.position, Quaternion.Euler(0, 180, 0));
                i = 1;
            }
            else
            {
                Instantiate(cassettePrefab, mouthPos.position, Quaternion.identity);
                i = 0;
            }

            yield return new WaitForSeconds(0.1f);
            mouthParticle.startColor = Color.yellow;
        }
    }

    /// <summary>
    /// With pos 300 and y 500 the end point is 200. At -100 units per second the loop exits after
    /// about 3 s, when y passes below 200 and distance turns negative.
    /// </summary>
    IEnumerator TransitionPositionDown(float pos) //Makes the Boss float smoothly to a designated position
    {
        float distance = float.PositiveInfinity;
        float endPoint = transform.position.y - pos;

        downSpeed = -100;

        while(distance >= 0)
        {
            distance = transform.position.y - endPoint;
            yield return null;
        }

        downSpeed = 0;
    }

    /// <summary>
    /// The end point is y - pos, so a negative pos lies above. distance is measured the other way
    /// round and goes negative once the boss rises past it.
    /// </summary>
    IEnumerator TransitionPositionUp(float pos) //Makes the Boss float smoothly to a designated position
    {
        float distance = float.PositiveInfinity;
        float endPoint = transform.position.y - pos;

        downSpeed = 100;

        while (distance >= 0)
        {
            distance = endPoint - transform.position.y;
            Debug.Log(distance);
            yield return null;
        }

        downSpeed = 0;
    }

    /// <summary>
    /// Fires one meteor every 0.2 s, alternating barrels, until the coroutines are stopped.
    /// </summary>
    IEnumerator ShootMeteors() //Shoot Meteors
    {
        while (true)
        {
            yield return new WaitForSeconds(0.2f);
            PoolManager.instance.Spawn<MeteorBoss>().Init(leftBarrel.position, Quaternion.identity);
            yield return new WaitForSeconds(0.2f);
            PoolManager.instance.Spawn<MeteorBoss>().Init(rightBarrel.position, Quaternion.identity);
        }
    }

    /// <summary>
    /// Each cycle takes 1.7 s. After 0.5 s it places a marker near the player, offset up to
    /// spanDistance in x. One second later it fires one beam per eye at the marker. For 0.2 s the
    /// marker's collider can hit the player. Then an explosion is placed at the marker and the
    /// marker is returned to the pool.
    /// </summary>
    IEnumerator ShootLaser() //Shoot Lasers from the eyes
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            laserTarget = PoolManager.instance.Spawn<LaserTarget>();
            Vector3 targetPos = Singleton<GameManager>.instance.player.transform.position;
            targetPos.x = targetPos.x + Random.Range(-spanDistance, spanDistance);
            targetPos.y = targetPos.y + 0.8f;
            laserTarget.Init(targetPos, Quaternion.Euler(90, 180, 0));
            
            yield return new WaitForSeconds(1);
            foreach(Transform t in eyes)
            {
                PoolManager.instance.Spawn<Laser>().Init(t.transform, laserTarget.transform);
            }

            Singleton<AudioManager>.instance.PlayOneShot2D(Singleton<AudioManager>.instance.laserSound, transform.position, Quaternion.identity);
            LaserExplosion lex = PoolManager.instance.Spawn<LaserExplosion>();
            // The collider is on only in this window; LaserTarget turns it off after a hit.
            laserTarget.GetComponent<SphereCollider>().enabled = true;

            yield return new WaitForSeconds(0.2f);

            lex.Init(laserTarget.transform.position, Quaternion.identity);
            PoolManager.instance.DeSpawn(laserTarget);
            // Turning the collider off here means the next spawn of this pooled marker starts
            // inert until the beams fire.
            laserTarget.GetComponent<SphereCollider>().enabled = false;

        }
    }

    /// <summary>
    /// Starts with a 0.1 s "right" phase, then alternates 0.2 s phases until stopped.
    /// </summary>
    IEnumerator PumpItUp() //Pump the hand back and forth
    {
        handMovement = "right";
        yield return new WaitForSeconds(0.1f);

        while (true)
        {
            handMovement = "left";
            yield return new WaitForSeconds(0.2f);
            handMovement = "right";
            yield return new WaitForSeconds(0.2f);
        }
    }
}
