using UnityEngine;
using System.Collections;

public class Dust : MonoBehaviour {
	/// <summary>
	/// Assign in the Inspector; it is switched along with this object's own emitter.
	/// </summary>
	public ParticleEmitter leaf;
	private void OnTriggerEnter(Collider other){
		// Starting by name lets StopCoroutine("DustShow") cancel a running burst.
		StartCoroutine("DustShow");
	}
	
	IEnumerator DustShow(){
		particleEmitter.emit = true;
		leaf.emit = true;
		// Both emitters stay on for three seconds, then stop together.
		yield return new WaitForSeconds(3);
		particleEmitter.emit = false;
		leaf.emit = false;
	}
}
