/*
 * Runs the game from standard input. It resets the engine, makes Scenes.Build the level loader and
 * builds level 0, then reads one command per line until input ends or the game quits. A leading
 * number runs that many frames of 1/60 s and prints Status. The press, release, axis and mouse
 * commands only change input state, which the following frames read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Unity player's part: loads level 0, feeds input read from standard input, runs frames and
/// prints a status line after each run of frames.
/// </summary>
public static class Program {
	public static void Main () {
		Engine.Reset ();
		// Set before the first build so that a later Application.LoadLevel, carried out at the end
		// of a frame, builds the level asked for.
		Engine.sceneLoader = Scenes.Build;
		Scenes.Build (0);
		string line;
		while (!Engine.quit && (line = Console.ReadLine ()) != null) {
			string[] words = line.Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			int frames;
			if (words.Length == 0) continue;
			if (int.TryParse (words[0], out frames)) {
				for (int i = 0; i < frames && !Engine.quit; i++) Engine.Frame (1.0f / 60);
				Console.WriteLine (Status ());
			} else if (words[0] == "press" && words.Length > 1) {
				// Names may hold spaces: "press mouse 0" holds the name "mouse 0", which Input
				// reads as mouse button 0.
				Input.Press (string.Join (" ", words, 1, words.Length - 1));
			} else if (words[0] == "release" && words.Length > 1) {
				Input.Release (string.Join (" ", words, 1, words.Length - 1));
			} else if (words[0] == "axis" && words.Length > 2) {
				// All words between the command and the last one form the name, so "axis Mouse X
				// 0.5" sets "Mouse X" to 0.5.
				Input.SetAxis (string.Join (" ", words, 1, words.Length - 2), float.Parse (words[words.Length - 1]));
			} else if (words[0] == "mouse" && words.Length == 3) {
				Input.mousePosition = new Vector3 (float.Parse (words[1]), float.Parse (words[2]), 0);
			} else {
				Console.WriteLine ("unknown command: " + line);
			}
		}
		if (Engine.quit) Console.WriteLine ("the game quit");
	}

	/// <summary>
	/// Level, Cam.gameState, what the GUI shows, J3's position, and the enemies and pickups in the scene.
	/// </summary>
	public static string Status () {
		List<string> shown = new List<string> ();
		foreach (GUITexture t in Engine.All<GUITexture> ()) if (t.enabled) shown.Add (t.name);
		foreach (GUIText t in Engine.All<GUIText> ()) if (t.enabled) shown.Add (t.name + "=" + t.text);
		List<string> enemies = new List<string> ();
		foreach (MonoBehaviour b in Engine.All<MonoBehaviour> ()) if (b is EyeBot || b is SentryGun || b is soldierController) enemies.Add (b.name);
		List<string> pickups = new List<string> ();
		foreach (PowerUp p in Engine.All<PowerUp> ()) pickups.Add (p.tag);
		GameObject j3 = GameObject.Find ("J3");
		return "level " + Application.loadedLevel + " | " + Cam.gameState + " | shown: " + string.Join (" ", shown)
			+ " | J3: " + (j3 ? j3.transform.position.ToString () : "none")
			+ " | enemies: " + string.Join (" ", enemies) + " | pickups: " + string.Join (" ", pickups);
	}
}
