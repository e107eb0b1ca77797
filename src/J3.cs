/*
 * Runs the player character. Joystick events and keyboard and mouse input drive movement, jumping,
 * rifle fire, homing missiles and cycling through targets. Pickups and enemy bullets change health
 * and ammo, and each frame the values are clamped to their limits. The object destroys itself and
 * sets the game-over state when health runs out. The static target index and enemy list are shared
 * with EyeBot through static accessors: the enemies add and remove themselves, and J3 indexes the
 * list to aim bullets and missiles.
 */
using UnityEngine;
using System.Collections.Generic;

public class J3 : MonoBehaviour {
	
	
	
	private int health = 200;
	private int healthMax = 200;
	private int ammo = 200;
	private int ammoMax = 200;
	private int missleAmmo = 10;
	private int missleAmmoMax = 10;
	private float fSpeed = 5;
	private float bSpeed = 3;
	/// <summary>
	/// On_JoystickMove sets these flags and On_JoystickMoveEnd clears them all together; Movement
	/// follows only the first true flag, in the order up, down, left, right.
	/// </summary>
	private bool up = false;
	private bool down = false;
	private bool left = false;
	private bool right = false;
	private bool airborne = false;
	private float nextFireTime;
	/// <summary>
	/// Grows by 10 per second while the fire button is held, and a bullet goes out each time it
	/// passes 1.
	/// </summary>
	private float fireRate;
	public GameObject bullet;
	public GameObject missle;
	public GameObject explosion;
	public Texture2D healthBar;
	private Vector3 defaultCamRot = new Vector3 (0,0,0);
	private bool rotationOverride = false;
	private float vertRotate = 0.0f;
	private string state = "idle";
	private bool victory = false;
	
	/// <summary>
	/// These are static, so every J3 and enemy script sees the same values, and J3 does not reset
	/// them when a scene loads.
	/// </summary>
	private static int currentTarget = 0;
	private static List<GameObject> enemys = new List<GameObject>();
	
	void OnEnable() {
		EasyJoystick.On_JoystickMove += On_JoystickMove;
		EasyJoystick.On_JoystickMoveEnd += On_JoystickMoveEnd;
		
	}
	
	void OnDisable() {
		EasyJoystick.On_JoystickMove -= On_JoystickMove;
		EasyJoystick.On_JoystickMoveEnd -= On_JoystickMoveEnd;
		
	}
	void OnDestroy() {
		
		// Removing a handler that is not subscribed does nothing for a C# event, so also
		// unsubscribing here after OnDisable is harmless.
		EasyJoystick.On_JoystickMove -= On_JoystickMove;
		EasyJoystick.On_JoystickMoveEnd -= On_JoystickMoveEnd;
		
	}
	
	void On_JoystickMoveEnd(MovingJoystick move) {
		if (move.joystickName == "Movejoystick") {
			up = false;
			down = false;
			left = false;
			right = false;
		}
		
	}
	
	/// <summary>
	/// The larger axis decides the direction, and horizontal wins only when it is strictly larger:
	/// (-0.6, 0.8) sets up and (0.9, 0.2) sets right. Flags are only set here, never cleared, so
	/// going from up to right keeps up true until the move ends, and Movement still prefers up.
	/// </summary>
	void On_JoystickMove(MovingJoystick move) {
		if(move.joystickName== "Movejoystick") {
			if (move.joystickAxis.x < 0) {
				if (Mathf.Abs(move.joystickAxis.x)>Mathf.Abs(move.joystickAxis.y)) {
					left = true;
				} else if( move.joystickAxis.y < 0){
					down = true;
				} else if ( move.joystickAxis.y > 0 ) {
					up = true;
				}
			} else if (move.joystickAxis.x >= 0) {
				if (Mathf.Abs(move.joystickAxis.x)>Mathf.Abs(move.joystickAxis.y)) {
					right = true;
				} else if( move.joystickAxis.y < 0){
					down = true;
				} else if ( move.joystickAxis.y > 0 ) {
					up = true;
				}
			}
		}
	}
	
	void DestroyJ3 () {
		Instantiate (explosion, transform.position, transform.rotation);
		// Moves Cam's shared game state to "gameOver".
		Cam.gameState = "gameOver";
		Destroy (gameObject);
	}
	
	void Movement () {
		// Movement stops once J3 is dying or the game is in victory.
		if (state != "die" && Cam.gameState != "victory") {
			//Jump 
			if (airborne == false  && Input.GetKey ("space")) {
				airborne = true;
				rigidbody.AddForce (0,400,0);
				transform.Find ("sndJump").audio.Play ();
			}
			if (airborne == true) {
				animation.CrossFade ("jump");
			}
			if (up == true) {
				if (airborne == false) {
					transform.Translate (0, 0, fSpeed * Time.deltaTime);
					animation.CrossFade ("runF");
					state = "run";
				} else {
					transform.Translate (0, 0, fSpeed * Time.deltaTime);
				}
			} 
			else if (down == true) {
				if (airborne == false) {
					transform.Translate (0, 0, -bSpeed * Time.deltaTime);
					animation.CrossFade ("runB");
					state = "run";
				} else {
					transform.Translate (0, 0, -bSpeed * Time.deltaTime);
				}
			} 
			else if ( left == true) {	
				if (airborne == false) {
					transform.Translate (-bSpeed * Time.deltaTime, 0, 0);
					animation.CrossFade ("strafeL");
					state = "run";
				} else {
					transform.Translate (-bSpeed * Time.deltaTime, 0, 0);
				}
			} else if ( right == true) {
				if (airborne == false) {
					transform.Translate (bSpeed * Time.deltaTime, 0, 0);
					animation.CrossFade ("strafeR");
					state = "run";
				} else {
					transform.Translate (bSpeed * Time.deltaTime, 0, 0);
				}
			} else if (airborne == true) {
				animation.Play ("jump");
				state = "jump";
			} else {
				state = "idle";
				animation.Play ("idle");
			}
			// Yaw follows the mouse even when no direction flag is set.
			transform.Rotate (0,Input.GetAxis("Mouse X"),0);
		}
		
	}
	
	public static int GetCurrentTarget() {
		return currentTarget;
	}
	
	/// <summary>
	/// Clamps to 0 through Count inclusive, so with 3 enemies a value of 5 becomes 3. That equals
	/// Count, so both firing methods skip aiming until the target changes.
	/// </summary>
	public static void SetCurrentTarget(int newTarget) {
		currentTarget = newTarget;
		if (currentTarget < 0) {
			currentTarget = 0;
		} else if (currentTarget > enemys.Count) {
			currentTarget = enemys.Count;
		}
	}
	
	public static List<GameObject> GetEnemyList () {
		return enemys;
	}
	
	void FirePulseRifle () {
		
		if (Input.GetMouseButtonDown (0)) {
			GameObject.Find("AlienPulseRifle").audio.Play ();
		}
		if (Input.GetMouseButton (0) ) {
			if (state == "idle") {
				animation.Play ("idleshoot"); 
			}
			// At 60 frames a second this adds about 0.17 per frame, which gives roughly ten shots
			// a second.
			fireRate += 1.0f * (Time.deltaTime * 10);
			if (fireRate > 1.0f && ammo > 0) {
				// Bullets are spawned only while the current target is listed, because the homing
				// check below indexes the list with it.
				if (currentTarget < enemys.Count){
					ammo--;
					GameObject bulletAlive = (GameObject)Instantiate (bullet, GameObject.Find ("j3BulletSpawn").transform.position, GameObject.Find ("j3BulletSpawn").transform.rotation);				
					bulletAlive.tag = "bullet";
					// A bullet homes in only when the target is within 30 units and its lookAtMesh
					// is rendered; otherwise it flies straight, but the ammo is spent either way.
					if (Vector3.Distance(transform.position, enemys[currentTarget].transform.position) < 30.0f) {
						if (enemys[currentTarget].transform.Find ("lookAtMesh").renderer.isVisible == true ) {
							bulletAlive.GetComponent<Bullet> ().SetTarget (enemys[currentTarget]);
						}
					}
				}
				// The timer is reset even when no bullet was spawned, so holding the button with
				// no ammo or no target still uses up the interval.
				fireRate = 0.0f;
			}
		}	else if (!Input.GetMouseButtonDown (0)) {
			GameObject.Find("AlienPulseRifle").audio.Stop ();
		}
	}
	
	void FireHomingMissles () {
		if (currentTarget < enemys.Count) {
			
			// Each volley costs 2 but the check only needs more than 0, so 1 left becomes -1 and
			// is then clamped to 0 in Update; the starting 10 gives five volleys.
			if (Input.GetMouseButtonDown (1) && Vector3.Distance (transform.position, enemys[currentTarget].transform.position ) < 30.0f && missleAmmo > 0) {
				missleAmmo -= 2;
				GameObject leftMissle = (GameObject)Instantiate (missle, GameObject.Find ("missleSpawnL").transform.position, GameObject.Find ("missleSpawnL").transform.rotation);
				GameObject rightMissle = (GameObject)Instantiate (missle, GameObject.Find ("missleSpawnR").transform.position, GameObject.Find ("missleSpawnR").transform.rotation);
				leftMissle.GetComponent<Missle> ().SetTarget (enemys[currentTarget]);
				rightMissle.GetComponent<Missle> ().SetTarget (enemys[currentTarget]);
			}
		}
	}
	
	public int GetHealth () {
		return health;
	}
	public int GetAmmo () {
		return ammo;
	}
	public int GetMissleAmmo () {
		return missleAmmo;
	}
	
	void OnTriggerEnter (Collider other) {
		if (other.tag == "powerUpHealth") {
			// Lowering the spawner's counter for this type lets another of that type appear; the
			// PowerUp object destroys itself when it touches J3.
			PowerUpMaker.healthQue --;
			transform.Find ("j3EnemyLookPoint").audio.Play ();
			health+= 100;
		}
		if (other.tag == "health2") {
			// Any gain beyond healthMax is cut back to 200 on the next Update.
			health += 50000;
		}
		if (other.tag == "powerUpAmmo") {
			PowerUpMaker.ammoQue --;
			transform.Find ("j3EnemyLookPoint").audio.Play ();
			ammo+= 100;
		}
		if (other.tag == "powerUpMissle") {
			PowerUpMaker.missleQue --;
			transform.Find ("j3EnemyLookPoint").audio.Play ();
			missleAmmo+= 4;
		}
		if (other.tag == "bulletEnemy") {
			health--;
		}
		
	}
	
	/// <summary>
	/// Clamps the value to the range 0 through newLimit, both ends included.
	/// </summary>
	void RestrictValues (ref int newValue, int newLimit) {
		if (newValue > newLimit) {
			newValue = newLimit;
		} else if (newValue < 0) {
			newValue = 0;
		}
	}
	
	void OnCollisionEnter(Collision other){
		if(other.gameObject.tag == "ground") {
			airborne = false;
			
			if (state == "run") {
				if(audio.isPlaying == false) {
					audio.Play ();
				}
			}
		}
	}
	
	void Start () {
		// Locking the cursor lets the mouse's horizontal movement turn J3 without the pointer
		// leaving the window.
		Screen.lockCursor = true;
		GameObject.Find ("particleJetpackPrefab").renderer.enabled = false;
	}
	
	void SelectTarget () {
		if ( Input.GetKeyDown ("f")) {
			currentTarget++;
			// Wraps back to 0 after the last enemy; with an empty list Count-1 is -1, so every
			// press sets the target to 0.
			if(currentTarget > enemys.Count-1) {
				currentTarget = 0;	
			}
		}
	}
	
	void ShowJetPackFlames () {
		if (airborne == true) {
			GameObject.Find ("particleJetpackPrefab").renderer.enabled = true;
			GameObject.Find ("particleJetpack2").renderer.enabled = true;
			GameObject.Find ("particleJetpackSmoke2").renderer.enabled = true;
			GameObject.Find ("particleJetpackSmoke").renderer.enabled = true;
		}
		else if (airborne == false ) {
			GameObject.Find ("particleJetpackPrefab").renderer.enabled = false;
			GameObject.Find ("particleJetpack2").renderer.enabled = false;
			GameObject.Find ("particleJetpackSmoke2").renderer.enabled = false;
			GameObject.Find ("particleJetpackSmoke").renderer.enabled = false;
			
		}
		
	}
	
	void Sound () {
		if (Input.GetMouseButtonDown (0)){
			GameObject.Find ("AlienPulseRifle").audio.Play ();
		}
		else if (Input.GetMouseButtonUp (0)) {
			GameObject.Find ("AlienPulseRifle").audio.Stop();
		}
		
	}
	
	void Stomp () {
		if (up == true || down == true || left == true || right == true ) {
			if (audio.isPlaying == false) audio.Play ();
			
		}else if (up == false ||down == false || left == false || right == false) {
			audio.Stop ();
		}else if (airborne == true) {
			audio.Stop ();
		}
	}
	
	void Update () {
		Stomp ();
		Movement ();
		FirePulseRifle ();
		FireHomingMissles ();
		ShowJetPackFlames ();
		SelectTarget ();
		// Clamping comes after firing and pickups, so values may go past their limits or below
		// zero within a frame. The death check comes after clamping, so health below 1 has already
		// been raised to 0.
		RestrictValues (ref ammo, ammoMax);
		RestrictValues (ref missleAmmo, missleAmmoMax);
		RestrictValues (ref health, healthMax);
		if (health < 1) DestroyJ3 ();
		// Escape quits only while the game state is the main menu.
		if (Input.GetKeyDown("escape")) {
			if (Cam.gameState == "mainMenu") {
				Application.Quit();
			}
		}
	}
}
