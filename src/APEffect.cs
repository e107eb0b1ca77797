using UnityEngine;

/// <summary>
/// Start and Update have empty bodies, so this component has no behavior.
/// </summary>
public class APEffect : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
