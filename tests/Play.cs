using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is static, as Unity is: the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Drives the game as a player does: the example's scenes, input and frames.
/// </summary>
public static class Play {
	public static StringWriter log;

	public static void Reset () {
		Engine.Reset ();
		Engine.sceneLoader = Scenes.Build;
		Cam.gameState = "mainMenu";
		J3.GetEnemyList ().Clear ();
		J3.SetCurrentTarget (0);
		PowerUpMaker.missleQue = PowerUpMaker.ammoQue = PowerUpMaker.healthQue = 0;
		log = new StringWriter ();
		System.Console.SetError (log);
	}

	public static void Menu () {
		Reset ();
		Scenes.Build (0);
		Run (1);
	}

	// Level 0, the pointer on iconStart and a click: level 1 in "play".
	public static void StartGame () {
		Menu ();
		Click (60, 400);
		Run (1);
	}

	public static void Run (int frames) {
		for (int i = 0; i < frames; i++) Engine.Frame (1.0f / 60);
	}

	public static void Click (float x, float y) {
		Input.mousePosition = new Vector3 (x, y, 0);
		Input.Press ("mouse 0");
		Run (1);
		Input.Release ("mouse 0");
	}

	public static T Get<T> (string name) where T : class {
		return GameObject.Find (name).GetComponent<T> ();
	}

	public static J3 Hero { get { return Get<J3> ("J3"); } }

	public static bool Shown (string name) {
		return GameObject.Find (name).GetComponent<GUITexture> ().enabled;
	}
}
