using UnityEngine;

/// <summary>
/// Follows the target from behind with damping, then moves closer when something blocks the line
/// from the target.
/// </summary>
public class cameraController : MonoBehaviour
{
	public Transform target;

	private GameObject controller;

	// set these vars to control the default camera.
	public float distance = 10;
	public float height = 5;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;

	// Use this for initialization
	void Start ()
	{
		// An object tagged "J3" must exist; LateUpdate reads its rotation every frame.
		controller = GameObject.FindGameObjectWithTag("J3");
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	// Called after all updates are done
	void LateUpdate()
	{
		// Early out if we don't have a target
		if(!target) return;

		// calculate current and wanted rotation angle
		// to properly do eliminate or ignore flip-over
		bool isCW = true;

		// Both yaws are in 0–360, so a difference of 130–230 means they face roughly opposite
		// ways, e.g. 10 and 190 give 180.
		float diff = Mathf.Abs(transform.rotation.eulerAngles.y - controller.transform.rotation.eulerAngles.y);
		if(diff > 130.0f && diff < 230.0f)
		{
			isCW = false;
		}
		else
		{
			isCW = true;
		}

		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;

		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;

		if(isCW)
		{
			// Damp the rotation around the y-axis
			currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
			
			// Damp the height
			currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
			
			// Convert the angle into a rotation
			Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
		
			// Set the position of the camera on the x-z plane to:
			// distance meters behind the target
			Vector3 wantedPosition;
			wantedPosition = target.position;

			wantedPosition -= currentRotation * Vector3.forward * distance;
			wantedPosition = new Vector3(wantedPosition.x, currentHeight, wantedPosition.z);
			// Lerp clamps t to 1, so once Time.time reaches one second the camera jumps straight
			// to wantedPosition.
			transform.position = Vector3.Lerp (transform.position, wantedPosition, Time.time);
		}
		else
		{
			Vector3 wantedPosition;
			wantedPosition = target.position;
			Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
			// Vector3.back equals -forward, so this is the same offset as in the branch above, but
			// yaw and height are not damped.
			wantedPosition += currentRotation * Vector3.back * distance;
			wantedPosition = new Vector3(wantedPosition.x, target.position.y + height, wantedPosition.z);
			transform.position = Vector3.Lerp (transform.position, wantedPosition, Time.time);
		}

		// For obstruction check
		// Figure out precise point on the car above which camera should be

		Vector3 lineEnd = target.position;
		Vector3 towardTarget = ((target.position - transform.position).normalized);

		lineEnd -= (distance * towardTarget);
		Debug.DrawLine(target.position, lineEnd, Color.red);

		RaycastHit hit;
		if( Physics.Linecast(target.position, lineEnd, out hit) )
		{
			// hit something, find the tag of object hit
			string hitTag = hit.collider.gameObject.tag;

			// Hits tagged MainCamera or terrain are ignored; any other collider pulls the camera
			// to the hit point.
			if(!(hitTag == "MainCamera" || hitTag == "terrain"))
			{
				// this camera may be blocked by a scene
				transform.position = hit.point;
			}
		}
		// Runs last so the camera faces the target from its final position.
		transform.LookAt(target);
	}
}
