using UnityEngine;

//2nd player's reticle for coop mode, moved with the 2nd stick and shooting lasers at the enemies
public class ReticleController : MonoBehaviour
{
    public RectTransform reticle;                   //the reticle image on the ui
    public float speed = 1.5f;                      //how fast the reticle moves across the screen
    public float range = 200f;                      //how far the shots reach
    public float damage = 1f;                       //damage to an enemy per shot
    public float laserTime = 0.1f;                  //how long a laser stays drawn

    private bool acting;                            //coop is on
    private Vector2 offset;                         //reticle position, -1 to 1 from the middle of the screen

    //called by GameScreen when coop mode is on
    public void StartCoop()
    {
        acting = true;
        reticle.gameObject.SetActive(true);
        MoveReticle();
    }

    //called by GameScreen when it is left or popped
    public void StopCoop()
    {
        acting = false;
        reticle.gameObject.SetActive(false);
    }

    void Update()
    {
        // GameManager belongs to the level, so there is none for the frame or so the level takes
        // to load after the game screen is pushed.
        if (!acting || GameManager.instance == null || !GameManager.instance.allowedToControl)
        {
            return;
        }

        offset.x = Mathf.Clamp(offset.x + Input.GetAxis("Horizontal2") * speed * Time.deltaTime, -1f, 1f);
        offset.y = Mathf.Clamp(offset.y + Input.GetAxis("Vertical2") * speed * Time.deltaTime, -1f, 1f);
        MoveReticle();

        if (Input.GetButtonDown("Fire2"))
        {
            Fire();
        }
    }

    //keeps the reticle image at its spot on the screen
    void MoveReticle()
    {
        Vector2 viewport = new Vector2((offset.x + 1f) / 2f, (offset.y + 1f) / 2f);
        reticle.anchorMin = viewport;
        reticle.anchorMax = viewport;
    }

    void Fire()
    {
        // The shot goes from the camera out through the reticle: straight ahead in the middle, 45
        // degrees off at the edges.
        Transform cam = Camera.main.transform;
        Vector3 origin = cam.position;
        Vector3 direction = cam.rotation * new Vector3(offset.x, offset.y, 1f).normalized;
        Vector3 end = origin + direction * range;

        RaycastHit hit;
        if (Physics.Raycast(origin, direction, out hit, range, GameManager.instance.player.GetComponent<PlayerMovement>().layermask))
        {
            end = hit.point;

            if (hit.transform.gameObject.tag == "Enemy" || hit.transform.gameObject.tag == "Obstacle")
            {
                Enemy enemy = hit.transform.gameObject.GetComponent<Enemy>();
                enemy.OnHit(damage, direction);
            }
        }

        // The laser returns itself to the pool after laserTime.
        PoolManager.instance.Spawn<CoopLaser>().Init(origin, end, laserTime);
    }
}
