/*
 * Moves the lock-on cursor, which EyeBot.MakeCursor creates and then hands its target through
 * SetTarget. The cursor flies from the camera toward a point 3 units above the target, spinning
 * and scaling with the remaining distance. Once within 1 unit it stays in the "attatch" state,
 * sitting at that point at scale 1 and facing the camera.
 */
using UnityEngine;

public class LockOn : MonoBehaviour {
	
	private float theSpeed = 15.0f;
	private float rotateSpeed = 180.0f;
	private Vector3 currentScale = new Vector3 (0.3f, 0.3f, 0.3f);
	private GameObject theTarget = null;
	private string state = "follow";
	private float scaleSpeed = 0.05f;
	private float lockOnScale = 1.0f;
	// Use this for initialization
	void Start () {
		transform.position = GameObject.Find ("Camera").transform.position;
	}
	
	void LockOnMovement () {
		if (state == "follow") {
			// While the target is not rendered, the cursor stays where it is for that frame.
			if (theTarget != null && theTarget.renderer.isVisible == true) {
				Vector3 aimPoint = new Vector3 (theTarget.transform.position.x, theTarget.transform.position.y + 3, theTarget.transform.position.z);
				transform.LookAt (aimPoint, transform.up);
				transform.Rotate (0,0,rotateSpeed * Time.deltaTime);
				transform.Translate(0,0,theSpeed * Time.deltaTime);
				
				float dist = Vector3.Distance (aimPoint, transform.position);
				// The scale equals the remaining distance, so at 10 units away it is 10 and it
				// shrinks as it closes in.
				Shrink (dist);
				
				// No code moves the state back out of "attatch", so from here on the cursor only
				// follows the target.
				if(dist < 1.0f){
					state = "attatch";
				}
			}
		}
		if(state == "attatch"){
			// Faces a point 3 units above the camera.
			Vector3 cameraPoint = new Vector3 (GameObject.Find ("Camera").transform.position.x, GameObject.Find ("Camera").transform.position.y + 3, GameObject.Find ("Camera").transform.position.z);
			Vector3 targetPoint = new Vector3 (theTarget.transform.position.x, theTarget.transform.position.y + 3, theTarget.transform.position.z);
			transform.LookAt (cameraPoint, transform.up);
			transform.position = targetPoint;
			transform.Rotate (0,0,rotateSpeed * Time.deltaTime);
			Vector3 shrinkTo = new Vector3 (lockOnScale, lockOnScale, lockOnScale);
			transform.localScale = shrinkTo;
		}
		
	}
	
	public void SetTarget (GameObject newTarget) {
		theTarget = newTarget;
	}
	void Shrink (float dist) {
		Vector3 shrinkTo = new Vector3 (dist, dist, dist); 
		transform.localScale = shrinkTo;
	}
	// Update is called once per frame
	void Update () {
		LockOnMovement ();
		Debug.Log(state);
	}
}
