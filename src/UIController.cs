using UnityEngine;

/// <summary>
/// Draws the start screen with immediate-mode GUI, picking fixed sizes from four screen-width
/// bands.
/// </summary>
public class UIController : MonoBehaviour {

	public GUIStyle titleStyle;
	// the style for our title

	public GUIStyle startStyle;
	// the style for our start button

	public GUIStyle exitStyle;
	// the style for our exit button

	public static GUIStyle textStyle;
	// the style for our transitional text

	private AdMobUIManager adMobUIManager;
	private GameObject adMobUIManagerObj;

	void Start ()
	{
		// Needs an object named "AdMobUIManager" with an AdMobUIManager component in this scene;
		// if Find returns null, the next line throws.
		adMobUIManagerObj = GameObject.Find("AdMobUIManager");
		adMobUIManager = adMobUIManagerObj.GetComponent<AdMobUIManager>();
	}

	void Update () {
	
	}

	void OnGUI()
	{
		float titleWidth;
		float titleHeight;
		float startWidth;
		float startHeight;
		float exitWidth;
		float exitHeight;

		// The four bands (<800, 800–1023, 1024–1279, ≥1280) cover every width, so exactly one
		// branch draws each frame.
		if(Screen.width < 800)
		{
			// for small screen resolutions
			titleWidth = 350.0f;
			// Start and exit share one size per band; the exit row is offset by startHeight, so
			// the two only stack flush while the heights match.
			titleHeight = 80.0f;
			startWidth = 200.0f;
			startHeight = 60.0f;
			exitWidth = 200.0f;
			exitHeight = 60.0f;

			// At 640x480, Screen.width / 2 is integer division: the title is at x=145, y=80. Start
			// fills y 180–240 and exit fills y 240–300.
			GUI.Label(new Rect(Screen.width / 2 - titleWidth / 2, Screen.height / 2 - titleHeight - titleHeight, titleWidth, titleHeight), "", titleStyle);
			// our title label at the center of the screen
			if(GUI.Button(new Rect(Screen.width / 2 - startWidth / 2, Screen.height / 2 - startHeight, startWidth, startHeight), "", startStyle))
			{
				// The ad is requested before the load. Build index 1 must be the play scene in the
				// build settings.
				adMobUIManager.OnGameAd();
				Application.LoadLevel(1);
			}
			// our start button at the center of the screen
			if(GUI.Button(new Rect(Screen.width / 2 - exitWidth / 2, Screen.height / 2 - startHeight + exitHeight, exitWidth, exitHeight), "", exitStyle))
			{
				// Application.Quit has no effect in the editor.
				Application.Quit();
			}
			// our exit button at the center of the screen
		}
		else if(Screen.width >= 800 && Screen.width < 1024)
		{
			// for medium screen resolutions
			titleWidth = 450.0f;
			titleHeight = 103.0f;
			startWidth = 240.0f;
			startHeight = 72.0f;
			exitWidth = 240.0f;
			exitHeight = 72.0f;
			
			GUI.Label(new Rect(Screen.width / 2 - titleWidth / 2, Screen.height / 2 - titleHeight - titleHeight, titleWidth, titleHeight), "", titleStyle);
			// our title label at the center of the screen
			if(GUI.Button(new Rect(Screen.width / 2 - startWidth / 2, Screen.height / 2 - startHeight, startWidth, startHeight), "", startStyle))
			{
				adMobUIManager.OnGameAd();
				Application.LoadLevel(1);
			}
			// our start button at the center of the screen
			if(GUI.Button(new Rect(Screen.width / 2 - exitWidth / 2, Screen.height / 2 - startHeight + exitHeight, exitWidth, exitHeight), "", exitStyle))
			{
				Application.Quit();
			}
			// our exit button at the center of the screen
		}
		else if(Screen.width >= 1024 && Screen.width < 1280)
		{
			// for large screen resolutions
			titleWidth = 510.0f;
			titleHeight = 117.0f;
			startWidth = 300.0f;
			startHeight = 90.0f;
			exitWidth = 300.0f;
			exitHeight = 90.0f;

			GUI.Label(new Rect(Screen.width / 2 - titleWidth / 2, Screen.height / 2 - titleHeight - titleHeight, titleWidth, titleHeight), "", titleStyle);
			// our title label at the center of the screen
			if(GUI.Button(new Rect(Screen.width / 2 - startWidth / 2, Screen.height / 2 - startHeight, startWidth, startHeight), "", startStyle))
			{
				adMobUIManager.OnGameAd();
				Application.LoadLevel(1);
			}
			// our start button at the center of the screen
			if(GUI.Button(new Rect(Screen.width / 2 - exitWidth / 2, Screen.height / 2 - startHeight + exitHeight, exitWidth, exitHeight), "", exitStyle))
			{
				Application.Quit();
			}
			// our exit button at the center of the screen
		}
		else if(Screen.width >= 1280)
		{
			// for extra large screen resolutions
			titleWidth = 600.0f;
			titleHeight = 137.0f;
			startWidth = 360.0f;
			startHeight = 108.0f;
			exitWidth = 360.0f;
			exitHeight = 108.0f;

			GUI.Label(new Rect(Screen.width / 2 - titleWidth / 2, Screen.height / 2 - titleHeight - titleHeight, titleWidth, titleHeight), "", titleStyle);
			// our title label at the center of the screen
			if(GUI.Button(new Rect(Screen.width / 2 - startWidth / 2, Screen.height / 2 - startHeight, startWidth, startHeight), "", startStyle))
			{
				adMobUIManager.OnGameAd();
				Application.LoadLevel(1);
			}
			// our start button at the center of the screen
			if(GUI.Button(new Rect(Screen.width / 2 - exitWidth / 2, Screen.height / 2 - startHeight + exitHeight, exitWidth, exitHeight), "", exitStyle))
			{
				Application.Quit();
			}
			// our exit button at the center of the screen
		}
	}
}
