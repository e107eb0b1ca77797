/*
 * Every 10 seconds, picks a random power-up type and one of nine scene markers named location0 to
 * location8. It spawns the power-up there only if fewer than 2 of that type exist and the marker
 * has no live power-up. The static counters go up here and down in J3's trigger handler when one
 * is picked up. A marker's slot frees itself when its power-up is destroyed.
 */
using UnityEngine;

public class PowerUpMaker : MonoBehaviour {
	
	public GameObject healthPowerUp;
	public GameObject misslePowerUp;
	public GameObject ammoPowerUp;
	/// <summary>
	/// These are static, so they are shared with J3, and Start does not reset them.
	/// </summary>
	public static int missleQue; 
	public static int ammoQue;
	public static int healthQue;
	
	private GameObject[] locations = new GameObject[9];
	/// <summary>
	/// Holds the power-up spawned at each marker; Unity compares destroyed objects equal to null,
	/// so a slot counts as empty again once its power-up is destroyed.
	/// </summary>
	private GameObject[] locationsQue = new GameObject[9];
	private GameObject[] powerUps = new GameObject[3];
	private float timerLimit = 10.0f;
	private int queLimit = 2;
	private float spawnTimer; 
	
	
	
	// Use this for initialization
	void Start () {
		locations[0] = GameObject.Find ("location0");
		locations[1] = GameObject.Find ("location1");
		locations[2] = GameObject.Find ("location2");
		locations[3] = GameObject.Find ("location3");
		locations[4] = GameObject.Find ("location4");
		locations[5] = GameObject.Find ("location5");
		locations[6] = GameObject.Find ("location6");
		locations[7] = GameObject.Find ("location7");
		locations[8] = GameObject.Find ("location8");
		powerUps[0] = misslePowerUp;
		powerUps[1] = ammoPowerUp;
		powerUps[2] = healthPowerUp;
		spawnTimer = timerLimit;
		
	}
	
	
	
	/// <summary>
	/// When the type is at its limit or the marker is taken, nothing spawns; the tick is not
	/// retried because the caller resets the timer anyway.
	/// </summary>
	void CheckQueStatus (GameObject randomPowerup, int locationIndex) {
		
		if (randomPowerup == misslePowerUp) {
			if (missleQue < queLimit) {
				if(locationsQue[locationIndex] == null) {
					missleQue ++;
					randomPowerup = GameObject.Instantiate(misslePowerUp, locations[locationIndex].transform.position, locations[locationIndex].transform.rotation) as GameObject;
					locationsQue[locationIndex] = randomPowerup;
					randomPowerup.tag = "powerUpMissle";
					// Stores the marker index on the power-up through SetIndex.
					randomPowerup.GetComponent<PowerUp> ().SetIndex (locationIndex);
				}
			}
		}
		else if (randomPowerup == ammoPowerUp) {
			if (ammoQue < queLimit) {
				if (locationsQue[locationIndex] == null) {
					ammoQue ++;
					randomPowerup = GameObject.Instantiate(ammoPowerUp, locations[locationIndex].transform.position, locations[locationIndex].transform.rotation) as GameObject;
					locationsQue[locationIndex] = randomPowerup;
					randomPowerup.tag = "powerUpAmmo";
					randomPowerup.GetComponent<PowerUp> ().SetIndex (locationIndex);
				}
			}
		}
		else if (randomPowerup == healthPowerUp) {
			if (healthQue < queLimit) {
				if (locationsQue[locationIndex] == null) {
					healthQue ++;
					randomPowerup = GameObject.Instantiate(healthPowerUp, locations[locationIndex].transform.position, locations[locationIndex].transform.rotation) as GameObject;
					locationsQue[locationIndex] = randomPowerup;
					randomPowerup.tag = "powerUpHealth";
					randomPowerup.GetComponent<PowerUp> ().SetIndex (locationIndex);
				}
			}
		}
	}
	
	void CountDownToPowerUp () {
		spawnTimer -= 1.0f * Time.deltaTime; 
		if (spawnTimer < 0.0f) {
			// The integer Random.Range leaves out the max, so the results are 0 to 2 for the type
			// and 0 to 8 for the marker.
			int powerUpIndex = Random.Range (0, powerUps.Length);
			int locationIndex = Random.Range (0, locations.Length);
			
			CheckQueStatus (powerUps[powerUpIndex], locationIndex);
			spawnTimer = timerLimit;
		}
	}
	
	
	// Update is called once per frame
	void Update () {
		CountDownToPowerUp ();
		
	}
}
