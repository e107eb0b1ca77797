using UnityEngine;

public class Bullet : MonoBehaviour {
	// A target for the bullet
	GameObject theTarget;
	// How long to last before automatically disappearing
	float life = 5.0f;
	// How fast bullet moves
	int theSpeed = 10;
	
	void OnTriggerEnter(Collider other) {
		// Hitting other bullets or J3 never destroys a bullet, so it passes through the shooter
		// and its own fire.
		if (other.tag != "bullet" && other.tag != "J3"){
			Destroy(gameObject);
		}
	}
	public void SetTarget(GameObject newTarget){
		// Our public function to other scripts can use to set the bullet's target
		theTarget = newTarget;		
	}

	void Start () {
		if (theTarget != null) {
			// Aims 3 units above targets other than J3; J3 is aimed at directly.
			Vector3 position = new Vector3(theTarget.transform.position.x, 
			                               theTarget.transform.position.y+3, 
			                               theTarget.transform.position.z);
			if (theTarget != GameObject.Find("J3")){
				transform.LookAt (position, transform.up);
				
			}
			else
				transform.LookAt (theTarget.transform.position, transform.up);
			
		}
		
	}
	
	void Update () {
		
		transform.Translate (0, 0, theSpeed * Time.deltaTime);
		// Life counts down in seconds, so a bullet lasts 5 seconds and travels about 50 units.
		life -= 1 * Time.deltaTime;
		
		if (life < 0)
			Destroy(gameObject);
		
	}
	
}
