/*
 * Runs an enemy that turns toward and shoots the player object named J3 when J3 is below it,
 * within 20 units and in line of sight. It also adds itself to and removes itself from J3's static
 * enemy list, which is how J3 picks targets and how a lock-on cursor gets shown over it. Update
 * runs its steps in a fixed order each frame: the death check, the animation or firing for the
 * current state, aiming (which sets the state), the gun sound, list upkeep and cursor creation.
 * The state is a string, one of "idle", "patrol", "shoot" or "die".
 */
using UnityEngine;

public class EyeBot : MonoBehaviour {
	
	public Transform theTarget;
	public GameObject bullet;
	public GameObject lockOn;
	public GameObject explosion;
	public int enemyTargetIndex;
	private GameObject lockOnCursor;
	/// <summary>
	/// Filled by the Linecast in ShootAtJ3 and read straight after it.
	/// </summary>
	RaycastHit hit = new RaycastHit();
	
	private float theSpeed = 2.0f;
	private float dist;
	private float fireRate;
	private int health = 30;
	private int nodePath;
	private int currentNode=1;
	private int id;
	private bool inTargetList;
	private bool isTarget;
	private string state = "idle";
	private bool hasLockOn;
	/// <summary>
	/// ShootAtJ3 sets this to "play" whenever the gun sound is not playing, and AudioState plays
	/// the sound once and moves it to "wait".
	/// </summary>
	private string audioState = "ready";
	
	/// <summary>
	/// Death comes either from health dropping below 1 or from MissleDamage setting "die". The bot
	/// leaves the enemy list, which also removes its cursor, before it is destroyed, so the list
	/// does not keep a destroyed entry.
	/// </summary>
	void DestroyEyeBot () {
	
		if (health < 1) {
			state = "die";
		}		
		if (state == "die") {		
			Instantiate(explosion, transform.position, transform.rotation);
			DeleteFromJ3EnemyList ();
			Destroy (gameObject);
		}
	}
	
	void AudioState () {
		if (audioState == "play") {
			transform.Find ("lookAtMesh/gun").audio.Play();
			audioState = "wait";
		}
	}
	
	void PatrolArea () {
		if (state == "patrol") {
			animation.Play ("idle");
		}
		else if (state == "shoot") {
			animation.Play("shoot");
			Fire ();
			// Fire runs every frame while shooting, and only J3 moving more than 20 units away
			// ends the "shoot" state.
			if (GameObject.Find("J3") != null && Vector3.Distance(gameObject.transform.position, GameObject.Find("J3").transform.position) > 20.0f) {
				state = "patrol";
			}
		}
	}
	
	void ShootAtJ3 () {
		if (state != "die" ) {
			if (GameObject.Find ("J3") != null) {
				// If the line hits nothing, the state is left as it was.
				if (Physics.Linecast (transform.position, theTarget.transform.position, out hit)) {
					if (hit.collider.gameObject.name == "J3") {
						// The bot aims only at a target lower than itself; when the target is at
						// or above its height, no branch runs and the state stays the same.
						if (theTarget.transform.position.y < transform.position.y) {
							float dist = Vector3.Distance(gameObject.transform.position, GameObject.Find ("J3").transform.position);
							if (dist < 20.0f) {
								Quaternion rotation = Quaternion.LookRotation(theTarget.position - transform.position);
								transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime * 2);
								
								Vector3 lookAt = theTarget.position - transform.position;
								// The bot keeps slerping toward J3 and only starts shooting once
								// its forward direction is within 20 degrees of the target.
								if (Vector3.Angle (lookAt, transform.forward) < 20.0f ) {
									state = "shoot";
									if (transform.Find("lookAtMesh/gun").audio.isPlaying == false) {
										audioState = "play";
									}
								}
							}
							else if (dist > 20.0f) {
								state = "patrol";
							}
						}
					} else {
						state = "patrol";
					}
				}
			} else {
				state = "patrol";
			}
		}
	}
	void OnBecameVisible () {
		AddToJ3EnemyList ();
	}
	
	void AddToJ3EnemyList () {
		J3.GetEnemyList ().Add (gameObject);
		// The scan keeps the last index that holds this object, so it is still correct if the
		// object was already in the list before the Add.
		for (int i = 0; i < J3.GetEnemyList().Count; i++) {
			if (gameObject == J3.GetEnemyList()[i]) {
				enemyTargetIndex = i;
			}
		}
		inTargetList = true;
	}
	
	void OnBecameInvisible () {
		DeleteFromJ3EnemyList();
		// After removing itself, the bot makes the last non-null entry J3's current target, so a
		// list of 3 gives a target of 2; with an empty list the target stays as it was.
		for (int i = 0; i < J3.GetEnemyList().Count; i++) {
			if (J3.GetEnemyList()[i] != null ) {
				J3.SetCurrentTarget(i);
			}
		}
	}
	
	void DeleteFromJ3EnemyList () {
		J3.GetEnemyList().Remove (gameObject);
		DestroyCursor();
		inTargetList = false;	
	}
	
	/// <summary>
	/// Entries can shift when others are removed, so the index is looked up again each frame.
	/// Beyond 15 units the bot leaves the list. Within 15 it joins only while it is rendered, and
	/// it shows a cursor while it is J3's current target. At exactly 15 nothing changes.
	/// </summary>
	void CheckTargetStatus () {
		if (state != "die" && GameObject.Find ("J3") != null ) {
			for (int i = 0; i < J3.GetEnemyList().Count; i++) {
				if (J3.GetEnemyList()[i] == gameObject) {
					enemyTargetIndex = i;
				}
			}
			float dist = Vector3.Distance(transform.position, GameObject.Find ("J3").transform.position);
			if (dist > 15.0f) {
				if (inTargetList == true) {
					DeleteFromJ3EnemyList (); 
				}
			} else if (dist < 15.0f) {
				if (inTargetList == false) {
					if (renderer.isVisible) {
						AddToJ3EnemyList ();
					} else {
						DeleteFromJ3EnemyList ();
					}
				} else if (inTargetList == true) {
					if (enemyTargetIndex == J3.GetCurrentTarget ()) {
						if (renderer.isVisible) {
							if (hasLockOn == false) {
								MakeCursor ();
							}
						} else {
							DeleteFromJ3EnemyList();
						}
					} else if (J3.GetCurrentTarget () != enemyTargetIndex) {
						if (hasLockOn == true) {
							DestroyCursor(); 
						}
					}
				}
			}
		}
	}
	
	void IsCurrentTarget () {
		if (hasLockOn == false) {
			if (isTarget == true) {
				MakeCursor ();
			}
		}		
	}
	
	void MakeCursor () {
		// The cursor starts at the camera, and LockOn then flies it toward this bot.
		lockOnCursor = Instantiate(lockOn, GameObject.Find ("Camera").transform.position, GameObject.Find ("Camera").transform.rotation) as GameObject;
		lockOnCursor.GetComponent<LockOn> ().SetTarget(gameObject);
		isTarget = true;
		hasLockOn = true;
	}
	
	void DestroyCursor () {
		Destroy (lockOnCursor);
		isTarget = false;
		hasLockOn = false;
	}
	
	void Fire () {		
		// This grows by 6 per second and fires when it passes 1, so the bot shoots about six
		// bullets a second.
		fireRate += 1.0f * (Time.deltaTime * 6);
		if (fireRate > 1.0f) {
			fireRate = 0.0f;
			GameObject bulletAlive = Instantiate(bullet, transform.Find ("bulletSpawn").transform.position, transform.Find ("bulletSpawn").transform.rotation) as GameObject;
			// J3's trigger handler counts this tag as one point of damage.
			bulletAlive.tag = "bulletEnemy";
			bulletAlive.GetComponent<Bullet>().SetTarget (GameObject.Find ("J3"));
		}
	}
	
	public void MissleDamage () {
		state = "die";
	}
	
	//Get's index number
	public int GetTargetIndex () {
		return enemyTargetIndex;
	}
	
	public int SetTargetIndex (int newIndex) {
		enemyTargetIndex = newIndex;
		return newIndex;
	}
	
	public void SetID (int id) {
		// The int is added to the end of the name, so "EyeBot" with 3 becomes "EyeBot3".
		name += id;
		nodePath = id;
	}
	
	public bool GetTargetList () {
		return inTargetList;
	}
	
	void OnTriggerEnter (Collider other) {
		// Only J3's "bullet" tag does damage, so the starting health of 30 takes 30 hits.
		if (other.tag == "bullet") {
			transform.Find ("lookAtMesh").audio.Play ();
			health--;
		}
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Unity's Destroy only takes effect after the current Update, so the other steps still run
		// this frame.
		DestroyEyeBot ();
		PatrolArea ();
		ShootAtJ3 ();
		AudioState ();
		CheckTargetStatus ();
		IsCurrentTarget ();
	}
}
