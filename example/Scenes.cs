/*
 * Builds the scenes in code. Build runs for level 0 at start and, as Engine's scene loader, after
 * each level load: the menu for 0, the city for 1. Make, Add and Box create named objects at local
 * positions and attach components and box colliders. The city makes its prefab objects first,
 * hands them to J3, the three enemies and PowerUpMaker, and deactivates them last.
 */
using UnityEngine;

/// <summary>
/// Builds levels 0-3 in code, as Unity would load them from the scene files: every object, tag,
/// child and inspector field that the scripts find or read. Prefabs are inactive objects.
/// </summary>
public static class Scenes {
	public static void Build (int level) {
		if (level == 0) {
			BuildMenu ();
		} else if (level == 1) {
			BuildCity ();
		}
		// Levels 2 (victory) and 3 (game over) hold nothing of their own.
	}

	static GameObject Make (string name, Transform parent, float x, float y, float z) {
		GameObject go = new GameObject (name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3 (x, y, z);
		return go;
	}

	static T Add<T> (GameObject go) where T : Component, new () {
		return go.AddComponent<T> ();
	}

	/// <summary>
	/// A trigger box only reports overlaps, as on the bullet, missile and pickups; the ground, J3
	/// and the enemies get solid boxes.
	/// </summary>
	static Collider Box (GameObject go, Vector3 center, Vector3 size, bool trigger) {
		Collider c = go.AddComponent<Collider> ();
		c.center = center;
		c.size = size;
		c.isTrigger = trigger;
		return c;
	}

	static void BuildMenu () {
		GameObject camera = Make ("Camera", null, 0, 0, 0);
		// Camera.main finds the camera by this tag, and Engine casts its mouse rays from that
		// camera.
		camera.tag = "MainCamera";
		Add<Camera> (camera);
		Cam cam = Add<Cam> (camera);
		cam.cityAudio = Make ("cityAudio", camera.transform, 0, 0, 0);
		Add<AudioSource> (cam.cityAudio);
		cam.menuAudio = Make ("menuAudio", camera.transform, 0, 0, 0);
		Add<AudioSource> (cam.menuAudio).Play ();

		GameObject gui = Make ("allGUI", null, 0, 0, 0);
		cam.allGui = gui;
		// Menu icons sit at the left, the choices after a game at the right: clear of UIController's buttons.
		cam.title = Icon (gui, "title", 0.3f, 0.8f, 400, 100, true);
		// x and y are fractions of the screen and width and height are pixels: at 960 by 600,
		// iconStart covers x 48 to 198 and y 360 to 420.
		cam.iconStart = Icon (gui, "iconStart", 0.05f, 0.6f, 150, 60, true);
		cam.iconControls = Icon (gui, "iconControls", 0.05f, 0.45f, 150, 60, true);
		// Everything made from here on starts hidden, so the menu shows only the title, Start and
		// Controls.
		cam.iconRetry = Icon (gui, "iconRetry", 0.7f, 0.2f, 150, 60, false);
		cam.iconMainMenu = Icon (gui, "iconMainMenu", 0.7f, 0.05f, 150, 60, false);
		cam.iconVictory = Icon (gui, "iconVictory", 0.3f, 0.5f, 400, 100, false);
		cam.menuGameOver = Icon (gui, "menuGameOver", 0.3f, 0.5f, 400, 100, false);
		cam.menuControls = Icon (gui, "menuControls", 0, 0, 960, 600, false);
		cam.health = Icon (gui, "health", 0.02f, 0.85f, 80, 75, false);
		cam.bullet = Icon (gui, "bullet", 0.2f, 0.85f, 80, 75, false);
		cam.missle = Icon (gui, "missle", 0.38f, 0.85f, 80, 75, false);
		cam.textHealth = Text (gui, "textHealth", 0.1f, 0.9f);
		cam.textAmmo = Text (gui, "textAmmo", 0.28f, 0.9f);
		cam.textMissleAmmo = Text (gui, "textMissleAmmo", 0.46f, 0.9f);
		cam.lockOnGUI = Make ("lockOnGUI", gui.transform, 0, 0, 0);
		Add<Renderer> (cam.lockOnGUI);
		// Each clickable icon gets its own AudioSource and Menus script, which is handed the same
		// two music objects as Cam.
		foreach (GUITexture icon in new[] { cam.iconStart, cam.iconControls, cam.iconRetry, cam.iconMainMenu }) {
			Add<AudioSource> (icon.gameObject);
			Menus menus = Add<Menus> (icon.gameObject);
			menus.menuAudio = cam.menuAudio;
			menus.cityAudio = cam.cityAudio;
		}

		Add<UIController> (Make ("UIController", null, 0, 0, 0));
		Add<AdMobUIManager> (Make ("AdMobUIManager", null, 0, 0, 0));
	}

	static GUITexture Icon (GameObject gui, string name, float x, float y, float width, float height, bool on) {
		GUITexture t = Add<GUITexture> (Make (name, gui.transform, x, y, 0));
		t.pixelInset = new Rect (0, 0, width, height);
		t.enabled = on;
		return t;
	}

	static GUIText Text (GameObject gui, string name, float x, float y) {
		GUIText t = Add<GUIText> (Make (name, gui.transform, x, y, 0));
		t.enabled = false;
		return t;
	}

	static void BuildCity () {
		GameObject explosion = Make ("explosion", null, 0, 0, 0);
		for (int i = 0; i < 3; i++) {
			GameObject part = Make ("debris" + i, explosion.transform, 0, 0.2f * i, 0);
			Add<Rigidbody> (part);
			Add<DeathParts> (part);
		}
		GameObject bullet = Make ("bullet", null, 0, 0, 0);
		Add<Bullet> (bullet);
		Box (bullet, Vector3.zero, new Vector3 (0.2f, 0.2f, 0.2f), true);
		GameObject missle = Make ("missle", null, 0, 0, 0);
		Add<AudioSource> (missle);
		Add<Missle> (missle).explosion = explosion;
		Box (missle, Vector3.zero, new Vector3 (0.3f, 0.3f, 0.3f), true);
		GameObject lockOn = Make ("lockOn", null, 0, 0, 0);
		Add<LockOn> (lockOn);
		Add<Renderer> (lockOn);
		GameObject[] pickups = new GameObject[3];
		string[] pickupNames = { "misslePowerUp", "ammoPowerUp", "healthPowerUp" };
		// The order matters: pickups 0, 1 and 2 are handed to PowerUpMaker as missile, ammo and
		// health.
		for (int i = 0; i < 3; i++) {
			pickups[i] = Make (pickupNames[i], null, 0, 0, 0);
			Add<PowerUp> (pickups[i]);
			Add<Renderer> (pickups[i]);
			Box (pickups[i], Vector3.zero, Vector3.one, true);
		}

		// Centered at -0.5 with height 1, the ground's top is at y 0.
		GameObject ground = Make ("ground", null, 0, -0.5f, 0);
		ground.tag = "ground";
		Box (ground, Vector3.zero, new Vector3 (200, 1, 200), false);

		// J3 stands on the ground at the origin, facing +z; its box reaches from its feet (J3.Mesh) to 4 up.
		GameObject j3 = Make ("J3", null, 0, 1, 0);
		j3.tag = "J3";
		J3 hero = Add<J3> (j3);
		hero.bullet = bullet;
		hero.missle = missle;
		hero.explosion = explosion;
		Add<Animation> (j3);
		Add<AudioSource> (j3);
		Add<Rigidbody> (j3).freezeRotation = true;
		Box (j3, new Vector3 (0, 1, 0), new Vector3 (1, 4, 1), false);
		Make ("J3.Mesh", j3.transform, 0, -1, 0);
		// Spawn points are in J3's local space, ahead of it on +z, so they move and turn with it;
		// the camera point sits 3 up and 6 behind.
		Make ("j3BulletSpawn", j3.transform, 0, 1, 0.8f);
		Make ("missleSpawnL", j3.transform, -0.6f, 1, 0.5f);
		Make ("missleSpawnR", j3.transform, 0.6f, 1, 0.5f);
		Make ("cameraPos", j3.transform, 0, 3, -6);
		Add<AudioSource> (Make ("sndJump", j3.transform, 0, 0, 0));
		Add<AudioSource> (Make ("j3EnemyLookPoint", j3.transform, 0, 1, 0));
		Add<AudioSource> (Make ("AlienPulseRifle", j3.transform, 0.4f, 1, 0.4f));
		foreach (string flame in new[] { "particleJetpackPrefab", "particleJetpack2", "particleJetpackSmoke2", "particleJetpackSmoke" })
			Add<Renderer> (Make (flame, j3.transform, 0, 0.5f, -0.5f));

		Add<EasyJoystick> (Make ("Movejoystick", null, 0, 0, 0));

		// The enemies ahead of J3, in reach, each with a clear line to it; their boxes reach 3 up, where J3 aims.
		GameObject eyeBot = Enemy ("eyeBot", "eyeBot", 0, 6, 12, 180);
		EyeBot drone = Add<EyeBot> (eyeBot);
		drone.theTarget = j3.transform;
		drone.bullet = bullet;
		drone.lockOn = lockOn;
		drone.explosion = explosion;
		// lookAtMesh is the child that Enemy makes, so Find always gets it here.
		Add<AudioSource> (Make ("gun", eyeBot.transform.Find ("lookAtMesh"), 0, 0, 0));
		Make ("bulletSpawn", eyeBot.transform, 1.3f, 0, 1.0f);

		// Each yaw turns the enemy's forward, (sin yaw, 0, cos yaw), toward J3 at the origin: from
		// (-6, 1, 10) the way is (6, -10), and 149 degrees gives about (0.52, 0, -0.86), the same
		// direction.
		GameObject sentry = Enemy ("SentryGun", "sentryGun", -6, 1, 10, 149);
		Add<AudioSource> (sentry);
		SentryGun gun = Add<SentryGun> (sentry);
		gun.theTarget = j3.transform;
		gun.bullet = bullet;
		gun.lockOn = lockOn;
		gun.explosion = explosion;
		Transform head = sentry.transform.Find ("lookAtMesh");
		head.localPosition = new Vector3 (0, 3, 0);
		// Each spawn point hangs under gun, barrel and head, 0.5 to the side of the head and 1.6
		// ahead, so it follows the head as it turns.
		Make ("bulletSpawnR", Make ("gunRBarrel", Make ("gunR", head, 0.5f, 0, 0).transform, 0, 0, 0).transform, 0, 0, 1.6f);
		GameObject gunL = Make ("gunL", head, -0.5f, 0, 0);
		Add<AudioSource> (gunL);
		Make ("bulletSpawnL", Make ("gunLBarrel", gunL.transform, 0, 0, 0).transform, 0, 0, 1.6f);

		GameObject troop = Enemy ("mAssaultTroop", "soldier", 6, 1, 14, 203);
		Add<Animator> (troop);
		soldierController soldier = Add<soldierController> (troop);
		soldier.theTarget = j3.transform;
		soldier.bullet = bullet;
		soldier.lockOn = lockOn;
		soldier.explosion = explosion;
		troop.transform.Find ("lookAtMesh").localPosition = new Vector3 (0, 1, 0);
		Add<AudioSource> (Make ("gun", troop.transform.Find ("lookAtMesh"), 0, 0, 0));
		Make ("AssaultGun 1", troop.transform, 0.3f, 1, 1.6f);

		GameObject maker = Make ("PowerUpMaker", null, 0, 0, 0);
		PowerUpMaker pickupMaker = Add<PowerUpMaker> (maker);
		pickupMaker.misslePowerUp = pickups[0];
		pickupMaker.ammoPowerUp = pickups[1];
		pickupMaker.healthPowerUp = pickups[2];
		// Nine spawn points run along x from -8 to 8 in steps of 2, at z 4, between J3 and the
		// enemies.
		for (int i = 0; i < 9; i++) Make ("location" + i, maker.transform, -8 + 2 * i, 1, 4);

		Add<AdsController> (Make ("AdsController", null, 0, 0, 0));
		Add<AdMobUIManager> (Make ("AdMobUIManager", null, 0, 0, 0));

		// Deactivated last: Engine.All skips inactive objects, so the prefabs never get Start or
		// Update and Status does not list them; only their clones, which Engine makes active, take
		// part.
		foreach (GameObject prefab in new[] { explosion, bullet, missle, lockOn, pickups[0], pickups[1], pickups[2] }) prefab.SetActive (false);
	}

	/// <summary>
	/// Makes a root enemy at (x, y, z), turned yaw degrees about the vertical, with the collider,
	/// body and lookAtMesh child that the callers rely on.
	/// </summary>
	static GameObject Enemy (string name, string tag, float x, float y, float z, float yaw) {
		GameObject go = Make (name, null, x, y, z);
		go.tag = tag;
		go.transform.rotation = Quaternion.Euler (0, yaw, 0);
		Add<Renderer> (go);
		Add<Animation> (go);
		// Center 1.5 and height 5 make the box reach from 1 below the object to 4 above it: from
		// the ground to 5 up for the sentry and trooper at y 1.
		Box (go, new Vector3 (0, 1.5f, 0), new Vector3 (2, 5, 2), false);
		// The Rigidbody that lets bullets and missiles reach it; no gravity, so it stays where it is placed.
		Add<Rigidbody> (go).useGravity = false;
		GameObject head = Make ("lookAtMesh", go.transform, 0, 0, 0);
		Add<Renderer> (head);
		Add<AudioSource> (head);
		return go;
	}
}
