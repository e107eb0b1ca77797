/*
 * Gives this rigidbody one random push, equal on all three axes, and destroys it about nine
 * seconds later.
 */
using UnityEngine;

public class DeathParts : MonoBehaviour {
	int forceMax = 200;
	int forceMin = 100;
	float lifeTime = 10.0f;
	
	void Start () {
		int theForce = Random.Range(forceMin, forceMax);
		rigidbody.AddForce(theForce, theForce, theForce);
	}
	
	void Update () {
		lifeTime -= 1 * Time.deltaTime;
		if (lifeTime < 1) {
			Destroy(gameObject);
		}
	}
}
