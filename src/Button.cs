/*
 * Clicking this object's collider spawns effectToPlay at effectPos after a 0.4-second delay.
 */
using UnityEngine;
using System.Collections;

public class Button : MonoBehaviour {
	public Transform effectToPlay;
	public Vector3 effectPos;

	void OnMouseDown(){
		StartCoroutine(PlayEffect());
	}

	IEnumerator PlayEffect(){
		yield return new WaitForSeconds(0.4f);
		Instantiate(effectToPlay, effectPos, Quaternion.identity);
	}
}
