/*
 * Runs a menu and game-flow state machine keyed on the static gameState string. Each OnGUI call
 * shows one state's GUI group and hides the others. LateUpdate snaps the camera to the cameraPos
 * object during play. Update keeps the camera and allGui alive across scene loads and resets
 * victory to mainMenu once level 0 is loaded.
 */
using UnityEngine;

public class Cam : MonoBehaviour
{
	public GameObject allGui;
	public GameObject cityAudio;
	/// <summary>
	/// Instance copy of gameState, refreshed every Update.
	/// </summary>
	public string gameState2;
	public GameObject lockOnGUI;
	public GameObject menuAudio;
	/// <summary>
	/// Static, so every Cam shares one value that survives scene loads; a value matching no branch
	/// leaves the GUI unchanged.
	/// </summary>
	public static string gameState = "mainMenu";

	public GUITexture bullet;
	public GUITexture health;
	public GUITexture missle;
	public GUITexture iconControls;
	public GUITexture iconMainMenu;
	public GUITexture iconRetry;
	public GUITexture iconStart;
	public GUITexture iconVictory;
	public GUITexture menuControls;
	public GUITexture menuGameOver;

	public GUIText textAmmo;
	public GUIText textHealth;
	public GUIText textMissleAmmo;

	public GUITexture title;

	/// <summary>
	/// Together with startPos, this is the fixed camera pose for mainMenu and controls: a
	/// 143.2-degree turn about y.
	/// </summary>
	Quaternion startRot;
	Vector3 startPos = new Vector3(-22.6f, 7.25f, 41.71f);
	bool victory = false;
	
	public Cam ()
	{
		startRot = Quaternion.Euler (0, 143.2f, 0);
	}
	

	
	/// <summary>
	/// LateUpdate calls this only in play, so here only the play branch runs.
	/// </summary>
	void CameraMovement() {
		if (gameState == "mainMenu" || gameState == "controls") {
			transform.position = startPos;
			transform.rotation = startRot;
		} else if (gameState == "gameOver") {
			// Static camera for game over
			transform.position = transform.position;
			transform.rotation = transform.rotation;
		} else if (gameState == "victory") {
			transform.position = GameObject.Find ("cameraPos").transform.position;
			transform.rotation = GameObject.Find ("cameraPos").transform.rotation;
		} else if (gameState == "play") {
			// Without a cameraPos object, the camera keeps its last pose.
			if (GameObject.Find ("cameraPos") != null){
				transform.position = GameObject.Find("cameraPos").transform.position;
				transform.rotation = GameObject.Find("cameraPos").transform.rotation;
			}
		}
	}
	
	/// <summary>
	/// Layout is reapplied on every call, shown or hidden, so it follows the current Screen size.
	/// </summary>
	void ControlsIconVisibility(bool visible){
		menuControls.enabled = visible;
		Vector3 scale = new Vector3(-0.05f, -0.05f, 0);
		menuControls.transform.localScale = scale;
		
		Rect newPosition = new Rect(0, 0, Screen.width, Screen.height);
		menuControls.pixelInset = newPosition;
	}

	void DontDestroyIcons(){
		DontDestroyOnLoad(allGui);
		
	}

	void GamePlayIconVisibility(bool visible){
		bullet.enabled = visible;
		health.enabled = visible;
		missle.enabled = visible;
		textHealth.enabled = visible;
		textAmmo.enabled = visible;
		textMissleAmmo.enabled = visible;

		// Integer division: at 1280x720 each icon gets a 106x90 pixel inset.
		Rect newPosition = new Rect(0, 0, Screen.width/12, Screen.height/8);
		bullet.pixelInset = newPosition;
		health.pixelInset = newPosition;
		missle.pixelInset = newPosition;
				
		// Text refreshes only while J3 exists; otherwise it keeps its last values.
		if (gameState == "play" && GameObject.Find ("J3") != null) {
			textHealth.text = GameObject.Find ("J3").GetComponent<J3> ().GetHealth().ToString ();
			textAmmo.text = GameObject.Find ("J3").GetComponent<J3> ().GetAmmo().ToString();
			textMissleAmmo.text = GameObject.Find ("J3").GetComponent<J3> ().GetMissleAmmo().ToString();
		}

	}

	
	void LateUpdate() {
		if (gameState == "play") {
			CameraMovement();
		}
	}
	
	/// <summary>
	/// The rotation runs even when hiding, once per OnGUI call, and OnGUI can run several times a
	/// frame.
	/// </summary>
	void MainMenuIconVisibility(bool visible){
		title.enabled = visible;
		iconStart.enabled = visible;
		iconControls.enabled = visible;
		lockOnGUI.renderer.enabled = visible;
		lockOnGUI.transform.Rotate(0, 2, 0);
	}
	
	void MakeSelection(bool visible){
		iconRetry.enabled = visible;
		iconMainMenu.enabled = visible;
	}
	
	/// <summary>
	/// makeSelection enables only the selection icons, leaving the other groups as last set.
	/// </summary>
	void OnGUI()
	{
		if (gameState == "mainMenu"){
			//Show main menu//
			MainMenuIconVisibility(true);
			ControlsIconVisibility(false);
			
			GamePlayIconVisibility(false);
			WinCondition(false);
			MakeSelection(false);
		}
		
		
		else if (gameState == "controls"){
			if (Input.GetKey("escape")){
				gameState="mainMenu";
			}
			ControlsIconVisibility(true);
			MainMenuIconVisibility(false);
			
			GamePlayIconVisibility(false);
			WinCondition(false);
			MakeSelection(false);
		}
		
		else if (gameState == "play") {
			//Show main game//
			GamePlayIconVisibility(true);
			MainMenuIconVisibility(false);
			ControlsIconVisibility(false);
			MakeSelection(false);
			WinCondition(false);
			// The same key also triggers Application.Quit in Update.
			if (Input.GetKey("escape")){
				Destroy(GameObject.Find("J3"));
				gameState="makeSelection";

			}
		}
		 
		
		else if (gameState == "makeSelection"){
			MakeSelection(true);
			cityAudio.audio.Stop();
		}
		else if (gameState == "gameOver"){
			cityAudio.audio.Stop();
			GamePlayIconVisibility(false);
			MainMenuIconVisibility(false);
			ControlsIconVisibility(false);
			WinCondition(true);
		}
		else if (gameState == "victory"){
			GamePlayIconVisibility(false);
			MainMenuIconVisibility(false);
			ControlsIconVisibility(false);
			WinCondition(true);
		}

	}
	
	/// <summary>
	/// Find returns null when no object has that name, hence the checks.
	/// </summary>
	void Start() {
		// This is done in case the camera somehow existed twice (i.e. main menu, play, main menu)
		if (GameObject.Find("oldCamera") != null)
			Destroy(GameObject.Find("oldCamera"));
		if (GameObject.Find("oldGUI") != null)
			Destroy(GameObject.Find("oldGUI"));
	}
	
	void Update()
	{
		gameState2 = gameState;
		
		DontDestroyOnLoad(gameObject);
		DontDestroyIcons();
		
		// Going back to scene 0 after a victory restarts at the main menu.
		if (gameState == "victory" && Application.loadedLevel == 0)
			gameState = "mainMenu";
		
		// Escape to quit
		if (gameState == "play" && Input.GetKeyDown("escape")) {
			Application.Quit();
		}
		
	}
	
	/// <summary>
	/// Outside victory and gameOver, all four elements are hidden whatever visible is; visible
	/// otherwise governs only retry and main-menu.
	/// </summary>
	void WinCondition(bool visible){
		if (gameState == "victory"){
			iconVictory.enabled = true;
			menuGameOver.enabled = false;
			iconRetry.enabled = visible;
			iconMainMenu.enabled = visible;
		}
		else if (gameState == "gameOver"){
			menuGameOver.enabled = true;
			iconVictory.enabled = false;
			iconRetry.enabled = visible;
			iconMainMenu.enabled = visible;
		}
		else {
			menuGameOver.enabled = false;
			iconVictory.enabled = false;
			iconRetry.enabled = false;
			iconMainMenu.enabled = false;
		}
		
	}
}
