/*
 * Makes a menu button grow on hover and act on a click according to its object name, setting Cam's
 * game state and loading scene 1 to play or scene 0 for the main menu.
 */
using UnityEngine;

public class Menus : MonoBehaviour {
	
	public GameObject menuAudio;
	public GameObject cityAudio; 
	
	
	void OnMouseEnter () {
		audio.Play ();
		// Enter and exit change the scale by the same 0.05, so the button returns to its size.
		transform.localScale += new Vector3 (0.05f,0.05f,0);
	}
	
	void OnMouseExit () {
		transform.localScale -= new Vector3 (0.05f,0.05f,0);
	}
	
	void OnMouseOver () {
		if(Input.GetMouseButtonDown (0)){
			if (gameObject.name == ("iconStart")) {
				menuAudio.audio.Stop();
				cityAudio.audio.Play ();
				Cam.gameState = "play";
				Application.LoadLevel (1);		
			}
			if (gameObject.name == ("iconControls")) {
				Cam.gameState = "controls";
			}
			if (gameObject.name == ("iconRetry")) {
				Cam.gameState = "play";
				cityAudio.audio.Play();
				Application.LoadLevel (1);
			}
			
			if (gameObject.name == ("iconMainMenu")) {
				Cam.gameState = "mainMenu";
				// The renames make lookups by the names "Camera" and "allGUI" stop returning these
				// objects.
				GameObject.Find ("Camera").name = "oldCamera";
				GameObject.Find ("allGUI").name = "oldGUI";
				Application.LoadLevel (0);
			}
		}
	}
	
	
	
	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {}
}
