/*
 * Controls the player character's looks, input and death. Start picks which skinned mesh and which
 * restore material to use from the Screens mode flags. LateUpdate handles the reset, bailout and
 * callout buttons and a stall check that calls Death. Death turns the character's child colliders
 * into a ragdoll and calls Restart after five seconds. OnHit flashes the chosen mesh red through
 * colourflash, which then puts back the material picked in Start. LookAtCamera sets a flag that
 * makes Update turn the models toward the main camera every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Player : MonoBehaviour {
	public     GameObject      chars;
	public     GameObject        pedestal;
	public     ParticleSystem    pedestalParticle;
	public     Animator          animator;
	public     Animator          animatorZord;
	public     Animator          animatorStar;
	public     Animator          animatorMorin;
	public     Material          red;
	public     Material          diana;
	public     Material          zord;
	public     Material          star;
	public     Material          morin;
	public     Material          oldTimey;
	public     SkinnedMeshRenderer      player;
	public     SkinnedMeshRenderer      playerZord; 
	public     SkinnedMeshRenderer      playerStar; 
	public     SkinnedMeshRenderer      playerMorin; 
	public     GameObject		    playerRandom; 
	public     GameObject		    player1899; 
	public     Transform         boombox;
	public     Transform         boomboxZord;
	public     Transform         boomboxStar;
	public     PlayerMovement    playerMove;
	public GameObject[] hiddenObjects;

	public GameObject boostZord;
	public GameObject regularZord;


	private float timer;
	private bool endScreen;

	void Start(){
		timer = 0;

		// Later checks override earlier ones, so morin beats star and star beats mech. With
		// mechMode and starMode both true, the result is playerStar with the star material.
		// oldTimey changes only the restore material, not the mesh.
		if(Singleton<Screens>.instance.mechMode || playerMove.zord) {
			player = playerZord;
			diana = zord;
		}
		if(Singleton<Screens>.instance.starMode) {
			player = playerStar;
			diana = star;
		}
		if(Singleton<Screens>.instance.morinMode) {
			player = playerMorin;
			diana = morin;
		}
		if(Singleton<Screens>.instance.oldTimey) {
			diana = oldTimey;
		}
	}

	void Update(){
		// After LookAtCamera sets this flag, every step below repeats on every frame.
		if(endScreen){
			pedestal.SetActive(true);
			pedestalParticle.Play();
			animator.transform.LookAt(Camera.main.transform.position);
			animatorZord.transform.LookAt(Camera.main.transform.position);
			boomboxZord.gameObject.SetActive((false));
			animatorStar.transform.LookAt(Camera.main.transform.position);
			animatorMorin.transform.LookAt(Camera.main.transform.position);
			playerRandom.transform.LookAt(Camera.main.transform.position);
			player1899.transform.LookAt(Camera.main.transform.position);
			if(GetComponent<PlayerMovement>().boost && Singleton<Screens>.instance.mechMode){
				boostZord.SetActive(false);
				regularZord.SetActive(true);
			}
		}
	}

	void LateUpdate(){
		// Counts seconds since Start so that the stall check below stays off for the first three
		// seconds.
		timer += Time.deltaTime;

		// GetButtonDown fires once a press, however long the button is held.
		if(Input.GetButtonDown("Reset") && Singleton<GameManager>.instance.allowedToControl){
			if(Singleton<GameManager>.instance.prototype){
				Application.LoadLevel(0);
				
			}
			else{
				GameScreen.Restart();
			}
		}
		// Both buttons must go down in the same frame, because GetButtonDown is true only on the
		// frame of the press.
		if(Input.GetButtonDown("Bailout") && Input.GetButtonDown("Bailout2") && Singleton<GameManager>.instance.allowedToControl){
			Death();
		}

		if(Input.GetButtonDown("Callout")) {
			Singleton<AudioManager>.instance.PlayOneShotVO(Singleton<AudioManager>.instance.callouts, transform.position, Quaternion.identity, 1);
		}

		//DEATH TEST
		if(Singleton<GameManager>.instance.allowedToControl){
			// Kills the player when forward speed is strictly between 0 and 0.1 after three
			// seconds, while not ground pounding or boosting and while particleBool is set. For
			// example, z = 0.05 at timer 4 triggers Death, but z = 0 does not.
			if(GetComponent<Rigidbody>().velocity.z < 0.1f){
				if(GetComponent<Rigidbody>().velocity.z > 0 && timer > 3){
					if(!GetComponent<PlayerMovement>().groundPounding && !GetComponent<PlayerMovement>().boost){
						if(GetComponent<PlayerMovement>().particleBool == true){
							Debug.Log(GetComponent<Rigidbody>().velocity.z);
							Death();
						}

					}
				}
			}
		}
	}

	public void Death(){
		Singleton<GameManager>.instance.uiCam.enabled = false;
		PlayerVibration.instance.Reset();

		PoolManager.instance.DeSpawnAll();
		animator.enabled = false;
		animatorZord.enabled = false;
		animatorStar.enabled = false;
		animatorMorin.enabled = false;
		GetComponent<PlayerMovement>().speedChange = 3;

		if(Camera.main.GetComponent<CameraScript>() != null){
			Camera.main.GetComponent<CameraScript>().ragDoll = true;
		}

		// Turning control off here also stops the stall check and the reset and bailout input, so
		// Death runs only once from those paths.
		Singleton<GameManager>.instance.allowedToControl = false;

		if(GameObject.Find("GameOverlay") != null){
			GameObject.Find("GameOverlay").SetActive(false);
		}

		foreach(BoxCollider box in GetComponentsInChildren<BoxCollider>()){
			box.GetComponent<Rigidbody>().drag = .53f;
			box.GetComponent<Rigidbody>().angularDrag = .53f;
			box.GetComponent<Rigidbody>().mass = 2;
			box.enabled = true;
		}
		foreach(CapsuleCollider capsule in GetComponentsInChildren<CapsuleCollider>()){
			// Skips the capsule on the object that carries Player, so only the limb capsules
			// become ragdoll parts.
			if(capsule.GetComponent<Player>() == null){
				capsule.GetComponent<Rigidbody>().drag = .53f;
				capsule.GetComponent<Rigidbody>().angularDrag = .53f;
				capsule.GetComponent<Rigidbody>().mass = 2;
				capsule.enabled = true;
			}
		}


		// Moves the models under the GameManager's transform, out of this object's hierarchy.
		animator.transform.SetParent(Singleton<GameManager>.instance.transform);

		// The boombox is detached only when none of these modes is on; morinMode is not among the
		// conditions.
		if(!Singleton<Screens>.instance.mechMode && !Singleton<Screens>.instance.randomMode && !Singleton<Screens>.instance.oldTimey && !Singleton<Screens>.instance.starMode && !playerMove.zord){
			boombox.transform.SetParent(Singleton<GameManager>.instance.transform);
		}
		
		animatorZord.transform.SetParent(Singleton<GameManager>.instance.transform);
		animatorStar.transform.SetParent(Singleton<GameManager>.instance.transform);
		animatorMorin.transform.SetParent(Singleton<GameManager>.instance.transform);


		// Invoke finds Restart by name, so renaming that method breaks the delayed call.
		Invoke("Restart", 5f);
	}

	public void OnHit(float damage){
		
		Singleton<GameManager>.instance.DecreaseConfidence(damage);
		// The red flash is skipped in randomMode, and the Impact trigger is skipped in star and
		// static modes.
		if(!Singleton<Screens>.instance.randomMode) StartCoroutine(colourflash());

		if(!Singleton<Screens>.instance.starMode && !Singleton<Screens>.instance.staticMode){
			animator.SetTrigger("Impact");
		}
	}

	public void LookAtCamera(){
		endScreen = true;
	}

	public void DropBoomBox(){
		boombox.gameObject.SetActive(false);
		boomboxZord.gameObject.SetActive(false);
		boomboxStar.gameObject.SetActive(false);
	}

	public void HideObjects(){
		foreach(GameObject obj in hiddenObjects){
			if(obj != null){
				obj.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Setting mechMode makes Death and Update treat the player as a mech from now on.
	/// </summary>
	public void MakeThePlayerAZord(){
		player = playerZord;
		diana = zord;
		Singleton<Screens>.instance.mechMode = true;
	}

	void Restart(){
		if(Singleton<GameManager>.instance.prototype){
			Application.LoadLevel(0);

		}
		else{
			GameScreen.StageDeath();
		}
	}

	/// <summary>
	/// Shows red for 0.25 seconds, then puts back the material picked earlier. If hits overlap,
	/// each one restores that material after its own wait.
	/// </summary>
	IEnumerator colourflash(){
		PlayerVibration.instance.Impact();
		player.material = red;
		yield return new WaitForSeconds(0.25f);
		player.material = diana;
		PlayerVibration.instance.Reset();
	}

}
