/*
 * Moves a missile that J3 fires in pairs. It flies straight for half a second, then steers toward
 * its target while speeding up, spinning about its forward axis all the while. It removes itself
 * after about nine seconds. Touching anything other than J3 or a bullet makes it explode and calls
 * MissleDamage on whatever enemy it hit.
 */
using UnityEngine;

public class Missle : MonoBehaviour {
	
	private float theSpeed = 4.0f;
	private float rotateSpeed = 90.0f;
	private float homingTime = 1.0f;
	private float life = 10.0f;
	private GameObject theTarget;
	public GameObject explosion;
	/// <summary>
	/// Start fills five fixed orientations, and GetRandomStartRotation returns one of them at
	/// random.
	/// </summary>
	private Quaternion[] RandomRotations = new Quaternion[5];
	private string state = "wander";
	
	// Use this for initialization
	void Start () {
		RandomRotations[0] = Quaternion.Euler(-22.7f, 0.0f, 0.0f);
		RandomRotations[1] = Quaternion.Euler(-22.7f, 25.5f, -9.55f);
		RandomRotations[2] = Quaternion.Euler(-19.65f, -31.4f, 11.6f);
		RandomRotations[3] = Quaternion.Euler(-4.24f, 0.0f, 0.0f);
		RandomRotations[4] = Quaternion.Euler(-12.48f, 20.32f, -4.36f);
		audio.Play ();
	}
	
	
	void HomingDevice () {
		// Starting at 1 and falling by 2 per second, this reaches zero after half a second, when
		// homing begins.
		homingTime -= 1.0f * Time.deltaTime * 2;
		if (homingTime < 0.0f) {
			if (theTarget != null){
				Quaternion rotation = Quaternion.LookRotation(theTarget.transform.position - transform.position);
				transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime * 4);
				transform.Translate (0,0, theSpeed * Time.deltaTime);
				// Speed rises by 10 per second while homing, so after one second of homing it has
				// gone from 4 to 14.
				theSpeed += 1.0f * (Time.deltaTime * 10);
			} else {
				// Once the target is gone, the missile keeps flying straight at its current speed.
				transform.Translate (0,0, theSpeed * Time.deltaTime);
			}
		}else {
			transform.Translate (0,0, theSpeed * Time.deltaTime);
		}
	}
	
	void LifeTime () {
		life -= 1.0f * Time.deltaTime;
		// life starts at 10 and the missile is removed when it drops below 1, so it lasts about
		// nine seconds.
		if (life < 1.0f) {
			Destroy (gameObject);
		}
	}
	
	Quaternion GetRandomStartRotation () {
		return RandomRotations[Random.Range (0, RandomRotations.Length)];
	}
	
	void OnTriggerEnter (Collider other) {
		if (other.tag != "J3" && other.tag != "bullet") {
			Instantiate (explosion, transform.position, transform.rotation);
			// Destroy takes effect later, so the damage call below still runs.
			Destroy (gameObject);
			if (other.tag == "eyeBot") {
				// The damage goes to the enemy whose collider was hit, which need not be the target.
				other.GetComponent<EyeBot>().MissleDamage();
			}
			else if (other.tag == "sentryGun") {
				other.GetComponent<SentryGun>().MissleDamage();
			}
			else if (other.tag == "soldier") {
				other.GetComponent<soldierController>().MissleDamage();
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate (0,0,rotateSpeed * Time.deltaTime);
		HomingDevice ();
		LifeTime ();
	}
	public void SetTarget (GameObject newTarget) {
		theTarget = newTarget;
	}
}
