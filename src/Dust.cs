using UnityEngine;
using System.Collections;

public class Dust : MonoBehaviour {
	/// <summary>
	/// Assign in the Inspector; it is switched along with this object's own emitter.
	/// </summary>
	public ParticleEmitter leaf;
	private void OnTriggerEnter(Collider other){
		// A new entry cancels a running burst, so the three seconds count from the last entry.
		StopCoroutine("DustShow");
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
