using UnityEngine;

/// <summary>
/// Pickup that spins in place and removes itself when J3 touches it. J3 applies the effect and
/// updates the spawner's counts.
/// </summary>
public class PowerUp : MonoBehaviour {

	private float rotateSpeed = 190.0f;
	private int index;
	
	
	// Use this for initialization
	void Start () {	}
	
	// Update is called once per frame
	void Update () {
		
		transform.Rotate (0, rotateSpeed * Time.deltaTime, 0);
		
	}
	/// <summary>
	/// Stores the spawn-location slot this pickup took.
	/// </summary>
	public void SetIndex (int newIndex) {
		index = newIndex;
	}
	public int GetIndex () {
		return index;
	}
	void OnTriggerEnter (Collider other) {
		if (other.tag == "J3") {
			Destroy (gameObject);
		}
	}
}
