/*
 * Tests that drive the game's menus, HUD and end screens through the Play harness: they click,
 * press keys, advance frames, then check enabled GUITextures, Cam.gameState,
 * Application.loadedLevel and the ad lines in Play.log. Each test starts from Play.Menu or
 * Play.StartGame. Some tests set static state such as Screen.width or Cam.gameState directly. A
 * change of state often shows on screen only after a further Play.Run (1).
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ScreenTests {
	static string Screens () {
		// The expected strings are compared in full and in order, so they depend on the order in
		// which Engine.All yields the textures.
		List<string> shown = Engine.All<GUITexture> ().FindAll (t => t.enabled).ConvertAll (t => t.name);
		return string.Join (" ", shown);
	}

	static int Count (string logged) {
		// Splitting on the text yields one more piece than there are matches: a log "a X b X"
		// split on "X" gives 3 pieces, so the count is 2.
		return Play.log.ToString ().Split (logged).Length - 1;
	}

	[Fact]
	public void MainMenu () {
		Play.Menu ();
		Assert.Equal ("title iconStart iconControls", Screens ());
		Assert.True (GameObject.Find ("lockOnGUI").renderer.enabled);
		Transform start = GameObject.Find ("iconStart").transform;
		// Hovering over the Start icon grows it to 1.05 and plays its sound; moving the mouse away
		// in the next frame restores scale 1.
		Input.mousePosition = new Vector3 (60, 400, 0);
		Play.Run (1);
		Assert.Equal (1.05f, start.localScale.x, 4);
		Assert.True (start.gameObject.audio.isPlaying);
		Input.mousePosition = new Vector3 (500, 500, 0);
		Play.Run (1);
		Assert.Equal (1, start.localScale.x, 4);
		// The state changes inside the click, but the controls texture only replaces the menu
		// after the next frame.
		Play.Click (60, 290);
		Assert.Equal ("controls", Cam.gameState);
		Play.Run (1);
		Assert.Equal ("menuControls", Screens ());
		Assert.Equal (960, GameObject.Find ("menuControls").GetComponent<GUITexture> ().pixelInset.width);
		// Escape is held for two frames before release, and the menu comes back from the controls
		// screen.
		Input.Press ("escape");
		Play.Run (2);
		Input.Release ("escape");
		Assert.Equal ("title iconStart iconControls", Screens ());
		// Starting swaps the menu music for the city audio and loads level 1.
		Play.Click (60, 400);
		Play.Run (1);
		Assert.False (GameObject.Find ("menuAudio").audio.isPlaying);
		Assert.True (GameObject.Find ("cityAudio").audio.isPlaying);
		Assert.Equal ("play", Cam.gameState);
		Assert.Equal (1, Application.loadedLevel);
	}

	[Fact]
	public void StartScreen () {
		Play.Menu ();
		Play.Run (1);
		// 960 wide: Start fills x 360-600 and GUI y 228-300, Exit the 72 below.
		Play.Click (480, 600 - 260);
		Assert.Equal (1, Application.loadedLevel);
		Assert.Equal (1, Count ("Ad: interstitial"));
		Play.Menu ();
		// GUI y 330 lies in Exit's band 300-372, so this click quits rather than starting.
		Play.Click (480, 600 - 330);
		Assert.True (Engine.quit);
	}

	[Fact]
	public void StartScreenWidthBands () {
		// Each row is screen width, button width and button height. For 640: left = 320 - 100 =
		// 220 and, at height 600, top = 300 - 60 = 240. The clicks probe one pixel outside the
		// left edge, then one pixel above the top, then one pixel inside that corner.
		int[,] bands = { { 640, 200, 60 }, { 900, 240, 72 }, { 1100, 300, 90 }, { 1400, 360, 108 } };
		for (int i = 0; i < 4; i++) {
			Play.Menu ();
			Screen.width = bands[i, 0];
			float left = Screen.width / 2 - bands[i, 1] / 2, top = Screen.height / 2 - bands[i, 2];
			Play.Click (left - 1, 600 - top - 1);
			Play.Click (left + 1, 600 - top + 1);
			// Both near misses leave the level at 0; only the inside click loads level 1.
			Assert.Equal (0, Application.loadedLevel);
			Play.Click (left + 1, 600 - top - 1);
			Assert.Equal (1, Application.loadedLevel);
		}
	}

	[Fact]
	public void HeadUpDisplay () {
		Play.StartGame ();
		Assert.Equal ("health bullet missle", Screens ());
		Assert.Equal (new Rect (0, 0, 80, 75), GameObject.Find ("bullet").GetComponent<GUITexture> ().pixelInset);
		GUIText health = GameObject.Find ("textHealth").GetComponent<GUIText> (), missles = GameObject.Find ("textMissleAmmo").GetComponent<GUIText> ();
		// The HUD starts at health 200, ammo 200 and 10 missiles.
		Assert.Equal ("200 200 10", health.text + " " + GameObject.Find ("textAmmo").GetComponent<GUIText> ().text + " " + missles.text);
		Play.Run (90);
		// After 90 frames, one frame of mouse 1 uses 2 missiles, and health moves off 200 to
		// whatever Hero reports.
		Input.Press ("mouse 1");
		Play.Run (1);
		Assert.Equal ("8", missles.text);
		Assert.Equal (Play.Hero.GetHealth ().ToString (), health.text);
		Assert.NotEqual ("200", health.text);
		Input.Press ("escape");
		Play.Run (2);
		// Escape removes the J3 object, and the health text then stays unchanged for 60 frames.
		Assert.False (GameObject.Find ("J3"));
		string last = health.text;
		Play.Run (60);
		Assert.Equal (last, health.text);

		// GUIcontroller keeps the same HUD on.
		Play.StartGame ();
		// The controller is wired by hand to the scene's HUD textures and texts.
		GUIcontroller hud = new GameObject ("hud").AddComponent<GUIcontroller> ();
		hud.health = GameObject.Find ("health").GetComponent<GUITexture> ();
		hud.bullet = GameObject.Find ("bullet").GetComponent<GUITexture> ();
		hud.missle = GameObject.Find ("missle").GetComponent<GUITexture> ();
		hud.textHealth = health = GameObject.Find ("textHealth").GetComponent<GUIText> ();
		hud.textAmmo = GameObject.Find ("textAmmo").GetComponent<GUIText> ();
		hud.textMissleAmmo = GameObject.Find ("textMissleAmmo").GetComponent<GUIText> ();
		Screen.width = 1280;
		Screen.height = 720;
		health.text = "";
		Cam.gameState = "gameOver";
		Play.Run (1);
		// At 1280x720 the missile inset is rescaled to 106x90, and even in gameOver the HUD stays
		// enabled with health rewritten to "200".
		Assert.Equal (new Rect (0, 0, 106, 90), hud.missle.pixelInset);
		Assert.True (hud.health.enabled && health.enabled);
		Assert.Equal ("200", health.text);
	}

	[Fact]
	public void WinOrLoseWithAds () {
		Play.StartGame ();
		// Starting a game logs one banner ad.
		Assert.Equal (1, Count ("Ad: Banner banner"));
		// Removing the three enemies gives victory within two frames: level 2, the victory icons
		// and one interstitial.
		foreach (string enemy in new[] { "eyeBot", "SentryGun", "mAssaultTroop" }) Object.Destroy (GameObject.Find (enemy));
		Play.Run (2);
		Assert.Equal (1, Count ("Ad: interstitial"));
		Assert.Equal ("victory", Cam.gameState);
		Assert.Equal (2, Application.loadedLevel);
		Assert.Equal ("iconRetry iconMainMenu iconVictory", Screens ());

		Play.StartGame ();
		// Left alone, the game is capped at 1200 frames, so a game that never ends fails the level
		// check instead of hanging.
		for (int i = 0; i < 1200 && Application.loadedLevel == 1; i++) Play.Run (1);
		Assert.Equal (1, Count ("Ad: interstitial"));
		Assert.Equal (3, Application.loadedLevel);
	}

	[Fact]
	public void DefeatCheckedBeforeVictory () {
		Play.StartGame ();
		foreach (string enemy in new[] { "eyeBot", "SentryGun", "mAssaultTroop" }) Object.Destroy (GameObject.Find (enemy));
		// One frame is not yet enough for the victory seen after two frames above.
		Play.Run (1);
		// 200 enemy shot triggers at J3's position make defeat and victory both hold in the same
		// frame; the asserts expect level 3 and gameOver.
		for (int i = 0; i < 200; i++) {
			GameObject shot = new GameObject ("shot");
			shot.tag = "bulletEnemy";
			shot.AddComponent<Collider> ().isTrigger = true;
			shot.transform.position = GameObject.Find ("J3").transform.position;
		}
		Play.Run (1);
		Assert.Equal (3, Application.loadedLevel);
		Assert.Equal ("gameOver", Cam.gameState);
	}

	[Fact]
	public void ScreensOfEachState () {
		Play.StartGame ();
		// Setting Cam.gameState directly and running one frame must show exactly these textures;
		// makeSelection keeps the HUD under its two icons.
		string[,] screens = {
			{ "mainMenu", "title iconStart iconControls" },
			{ "controls", "menuControls" },
			{ "play", "health bullet missle" },
			{ "makeSelection", "iconRetry iconMainMenu health bullet missle" },
			{ "gameOver", "iconRetry iconMainMenu menuGameOver" },
			{ "victory", "iconRetry iconMainMenu iconVictory" },
		};
		for (int i = 0; i < screens.GetLength (0); i++) {
			Cam.gameState = screens[i, 0];
			Play.Run (1);
			Assert.Equal (screens[i, 1], Screens ());
		}
	}

	[Fact]
	public void LeavingAGame () {
		Play.StartGame ();
		Input.Press ("escape");
		// One frame pressed, then one released, is enough to leave play.
		Play.Run (1);
		Input.Release ("escape");
		Play.Run (1);
		Assert.True (Engine.quit);
		Assert.False (GameObject.Find ("J3"));
		Assert.Equal ("makeSelection", Cam.gameState);
		Assert.True (Play.Shown ("iconRetry") && Play.Shown ("iconMainMenu"));
		// This point hits Retry: play resumes with J3 back.
		Play.Click (700, 150);
		Play.Run (1);
		Assert.Equal ("play", Cam.gameState);
		Assert.True (GameObject.Find ("J3"));
		Input.Press ("escape");
		Play.Run (1);
		Input.Release ("escape");
		Play.Run (1);
		// This point hits Main Menu: level 0 and mainMenu are set within the click itself.
		Play.Click (700, 60);
		Assert.Equal (0, Application.loadedLevel);
		Assert.Equal ("mainMenu", Cam.gameState);
		Play.Run (1);
		// After a frame in the menu, the objects named oldCamera and oldGUI are gone.
		Assert.False (GameObject.Find ("oldCamera"));
		Assert.False (GameObject.Find ("oldGUI"));
		Assert.Equal ("title iconStart iconControls", Screens ());
		// In the main menu, a forced victory state reverts to mainMenu after one frame.
		Cam.gameState = "victory";
		Play.Run (1);
		Assert.Equal ("mainMenu", Cam.gameState);
	}
}
