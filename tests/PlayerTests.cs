/*
 * Drives the player's J3 through Play and checks movement, jumping, both weapons, targeting,
 * pickups and running out of health. Each test starts over with Play.StartGame, then sets axes and
 * keys through Input and runs frames of 1/60 s, so distances and counts in the asserts follow from
 * speeds multiplied by frame counts. J3's static enemy list and target index, and the PowerUpMaker
 * queue counters, are read and written straight from the tests; Play.Reset sets them back between
 * tests. One test calls a private PowerUpMaker method through reflection to place pickups in
 * chosen slots.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PlayerTests {
	static List<GameObject> Tagged (string tag) {
		// Every GameObject gets a Transform when it is built, so going through all transforms
		// reaches every GameObject.
		return Engine.All<Transform> ().ConvertAll (t => t.gameObject).FindAll (g => g.tag == tag);
	}

	[Fact]
	public void MovementAndJump () {
		Play.StartGame ();
		GameObject j3 = GameObject.Find ("J3");
		Input.SetAxis ("Vertical", 1);
		// 60 frames is 1 s, so z near 5 means a forward speed of about 5 units a second.
		Play.Run (60);
		Assert.InRange (j3.transform.position.z, 4.8f, 5.01f);
		Assert.True (j3.animation.IsPlaying ("runF"));
		Input.SetAxis ("Vertical", 0);
		Play.Run (1);
		Input.SetAxis ("Horizontal", -1);
		Play.Run (60);
		// x near -3 after 1 s gives a strafe speed of about 3 units a second.
		Assert.InRange (j3.transform.position.x, -3.01f, -2.9f);
		Assert.True (j3.animation.IsPlaying ("strafeL"));
		Input.SetAxis ("Horizontal", 0);
		Input.SetAxis ("Mouse X", 2);
		Play.Run (10);
		Assert.True (j3.animation.IsPlaying ("idle"));
		// Mouse X of 2 for 10 frames turns J3 by 20 degrees, 2 degrees a frame.
		Assert.InRange (j3.transform.eulerAngles.y, 19.9f, 20.1f);
		Input.SetAxis ("Mouse X", 0);
		Input.Press ("space");
		Play.Run (2);
		Input.Release ("space");
		Play.Run (10);
		Assert.True (j3.transform.position.y > 1.5f);
		Assert.True (j3.transform.Find ("sndJump").audio.isPlaying);
		Assert.True (GameObject.Find ("particleJetpackSmoke").renderer.enabled);
		Play.Run (120);
		// 120 frames after the jump J3 is back at its standing height of 1.
		Assert.InRange (j3.transform.position.y, 0.99f, 1.01f);
		Assert.False (GameObject.Find ("particleJetpackSmoke").renderer.enabled);
	}

	[Fact]
	public void PulseRifleFiresAimedBullets () {
		Play.StartGame ();
		Play.Run (5);
		Input.Press ("mouse 0");
		Play.Run (60);
		// 60 frames of held fire take the ammo from 200 to between 189 and 192, 8 to 12 shots.
		Assert.InRange (Play.Hero.GetAmmo (), 189, 192);
		GameObject bullet = Tagged ("bullet")[Tagged ("bullet").Count - 1];
		// The aim point is 3 units above the current target.
		Vector3 aim = J3.GetEnemyList ()[J3.GetCurrentTarget ()].transform.position + new Vector3 (0, 3, 0);
		Assert.True (Vector3.Angle (aim - bullet.transform.position, bullet.transform.forward) < 1);
		Vector3 before = bullet.transform.position;
		Play.Run (6);
		// 6 frames is 0.1 s, so about 1 unit of travel means 10 units a second.
		Assert.InRange (Vector3.Distance (before, bullet.transform.position), 0.99f, 1.01f);
	}

	[Fact]
	public void HomingMissilesDestroyTheTarget () {
		Play.StartGame ();
		Play.Run (60);
		GameObject target = J3.GetEnemyList ()[J3.GetCurrentTarget ()];
		Input.Press ("mouse 1");
		Play.Run (1);
		Input.Release ("mouse 1");
		// A single frame of mouse 1 fires two missiles, taking the count from 10 to 8.
		Assert.Equal (8, Play.Hero.GetMissleAmmo ());
		List<Missle> missles = Engine.All<Missle> ();
		Assert.Equal (2, missles.Count);
		Assert.Equal (GameObject.Find ("missleSpawnL").transform.position, missles[0].transform.position);
		Play.Run (150);
		Assert.False (target);
		Assert.Empty (Engine.All<Missle> ());
		Assert.DoesNotContain (target, J3.GetEnemyList ());
	}

	[Fact]
	public void TargetingAndLockOn () {
		Play.StartGame ();
		Play.Run (5);
		List<GameObject> enemies = J3.GetEnemyList ();
		Assert.Equal (new[] { "eyeBot", "SentryGun", "mAssaultTroop" }, enemies.ConvertAll (e => e.name));
		Input.Press ("f");
		Play.Run (1);
		Input.Release ("f");
		Assert.Equal (1, J3.GetCurrentTarget ());
		// After 120 frames the lock-on cursor must be the only one, 3 units above the chosen
		// enemy, at full scale.
		Play.Run (120);
		LockOn cursor = Assert.Single (Engine.All<LockOn> ());
		Assert.Equal (enemies[1].transform.position + new Vector3 (0, 3, 0), cursor.transform.position);
		Assert.Equal (Vector3.one, cursor.transform.localScale);
		// Back by 10: the drone and the sentry are out of reach (15), the soldier is not (30).
		GameObject.Find ("J3").transform.position = new Vector3 (0, 1, -10);
		Play.Run (2);
		Assert.Equal (new[] { "mAssaultTroop" }, J3.GetEnemyList ().ConvertAll (e => e.name));
	}

	[Fact]
	public void PickupsAppearSpinAndAreTaken () {
		Play.StartGame ();
		// Out of the enemies' reach while the first pickup is made.
		GameObject j3 = GameObject.Find ("J3");
		j3.transform.position = new Vector3 (0, 1, -40);
		// 601 frames is 10 s and one more frame, enough for the first pickup to be made.
		Play.Run (601);
		PowerUp pickup = Assert.Single (Engine.All<PowerUp> ());
		// The pickup sits in one of nine slots, 2 units apart from x = -8 to 8.
		Assert.Contains (pickup.transform.position.x, new float[] { -8, -6, -4, -2, 0, 2, 4, 6, 8 });
		Assert.Equal (1, PowerUpMaker.missleQue + PowerUpMaker.ammoQue + PowerUpMaker.healthQue);
		Quaternion turned = pickup.transform.rotation;
		Input.Press ("mouse 1");
		Play.Run (1);
		Assert.NotEqual (turned, pickup.transform.rotation);
		// Moving J3 onto the pickup takes it in two frames, and taking it resets its queue
		// counter; J3's stats stay at 200, 200 and 10.
		j3.transform.position = pickup.transform.position;
		Play.Run (2);
		Assert.False (pickup);
		Assert.Equal (0, PowerUpMaker.missleQue + PowerUpMaker.ammoQue + PowerUpMaker.healthQue);
		Assert.Equal (new[] { 200, 200, 10 }, new[] { Play.Hero.GetHealth (), Play.Hero.GetAmmo (), Play.Hero.GetMissleAmmo () });
	}

	[Fact]
	public void EnemyBulletsTakeHealthUntilGameOver () {
		Play.StartGame ();
		int frames = 0;
		while (Play.Hero.GetHealth () == 200) { Play.Run (1); frames++; }
		// One health a bullet: the sentry's pair may reach J3 in the same frame.
		Assert.InRange (Play.Hero.GetHealth (), 198, 199);
		while (GameObject.Find ("J3") && frames++ < 3000) Play.Run (1);
		Play.Run (2);
		Assert.Equal ("gameOver", Cam.gameState);
		// Level 3 is the game-over scene, whose menu and icons are shown while the health display
		// is hidden.
		Assert.Equal (3, Application.loadedLevel);
		Assert.True (Play.Shown ("menuGameOver") && Play.Shown ("iconRetry") && Play.Shown ("iconMainMenu"));
		Assert.False (Play.Shown ("health"));
	}

	/// <summary>
	/// Unlike EnemyTests.Hit, no frame runs after the Destroy, so the next Touch's first frame also
	/// removes this pickup.
	/// </summary>
	static void Touch (string tag) {
		GameObject pickup = new GameObject ("pickup");
		pickup.tag = tag;
		pickup.AddComponent<Collider> ().isTrigger = true;
		pickup.transform.position = GameObject.Find ("J3").transform.position;
		Play.Run (1);
		Object.Destroy (pickup);
	}

	[Fact]
	public void HealthAmmoAndMisslesHeldToTheirRange () {
		Play.StartGame ();
		Touch ("powerUpHealth");
		Touch ("powerUpAmmo");
		Touch ("powerUpMissle");
		Assert.Equal (new[] { 200, 200, 10 }, new[] { Play.Hero.GetHealth (), Play.Hero.GetAmmo (), Play.Hero.GetMissleAmmo () });
		// Each touch takes 1 from its counter even though no pickup was made, so from 0 the three
		// sum to -3.
		Assert.Equal (-3, PowerUpMaker.healthQue + PowerUpMaker.ammoQue + PowerUpMaker.missleQue);
		// Six presses of one frame each: five fire two missiles apiece and use up all 10, and the
		// sixth fires none.
		for (int i = 0; i < 6; i++) {
			Input.Press ("mouse 1");
			Play.Run (1);
			Input.Release ("mouse 1");
			Play.Run (1);
		}
		Assert.Equal (0, Play.Hero.GetMissleAmmo ());
		Assert.Equal (10, Engine.All<Missle> ().Count);
	}

	[Fact]
	public void CurrentTargetClampedAndWrapped () {
		Play.StartGame ();
		Play.Run (5);
		J3.SetCurrentTarget (-2);
		Assert.Equal (0, J3.GetCurrentTarget ());
		// 7 is clamped to 3, the enemy count, not the last index 2; -2 is clamped to 0.
		J3.SetCurrentTarget (7);
		Assert.Equal (3, J3.GetCurrentTarget ());
		J3.SetCurrentTarget (2);
		Input.Press ("f");
		Play.Run (1);
		// f from the last index, 2, wraps around to 0.
		Assert.Equal (0, J3.GetCurrentTarget ());
	}

	[Fact]
	public void PickupsLimitedByTypeAndSlot () {
		Play.StartGame ();
		PowerUpMaker maker = Play.Get<PowerUpMaker> ("PowerUpMaker");
		MethodInfo check = typeof (PowerUpMaker).GetMethod ("CheckQueStatus", BindingFlags.Instance | BindingFlags.NonPublic);
		// Ammo goes to slots 0 and 1; slot 2 is refused because two ammo pickups already exist,
		// and the second slot 1 because it is taken. Health is refused at the taken slot 1 and
		// placed at slot 3, giving indexes 0, 1 and 3.
		foreach (int slot in new[] { 0, 1, 2, 1 }) check.Invoke (maker, new object[] { maker.ammoPowerUp, slot });
		check.Invoke (maker, new object[] { maker.healthPowerUp, 1 });
		check.Invoke (maker, new object[] { maker.healthPowerUp, 3 });
		Assert.Equal (2, PowerUpMaker.ammoQue);
		Assert.Equal (1, PowerUpMaker.healthQue);
		Assert.Equal (new[] { "powerUpAmmo", "powerUpAmmo", "powerUpHealth" }, Engine.All<PowerUp> ().ConvertAll (p => p.tag));
		Assert.Equal (new[] { 0, 1, 3 }, Engine.All<PowerUp> ().ConvertAll (p => p.GetIndex ()));
	}

	[Fact]
	public void NoBulletWithoutListedEnemyOrAmmo () {
		Play.StartGame ();
		// At z = -40 no enemy is listed, so holding mouse 0 fires nothing and the ammo stays at
		// 200.
		GameObject.Find ("J3").transform.position = new Vector3 (0, 1, -40);
		Input.Press ("mouse 0");
		Play.Run (60);
		Assert.Empty (Tagged ("bullet"));
		Assert.Equal (200, Play.Hero.GetAmmo ());
		GameObject.Find ("J3").transform.position = new Vector3 (0, 1, 0);
		Play.Run (5);
		// The enemies hold their fire, so J3 lives to empty its rifle.
		Play.Get<EyeBot> ("eyeBot").enabled = false;
		Play.Get<SentryGun> ("SentryGun").enabled = false;
		Play.Get<soldierController> ("mAssaultTroop").enabled = false;
		// The current target, the last entry, leaves the list as a dying soldier does: no shot until f brings it back in.
		J3.SetCurrentTarget (2);
		J3.GetEnemyList ().RemoveAt (2);
		int ammo = Play.Hero.GetAmmo ();
		Play.Run (30);
		Input.Press ("mouse 1");
		Play.Run (1);
		Input.Release ("mouse 1");
		// No bullet or missile goes out at a removed target, and Engine.errors stays 0.
		Assert.Equal (new[] { ammo, 10, 0 }, new[] { Play.Hero.GetAmmo (), Play.Hero.GetMissleAmmo (), Engine.errors });
		Input.Press ("f");
		Play.Run (30);
		Input.Release ("f");
		Assert.InRange (Play.Hero.GetAmmo (), ammo - 6, ammo - 3);
		// Mouse 0 has stayed down since it was pressed at the start, so the rifle empties within
		// these 1500 frames.
		Play.Run (1500);
		Assert.Equal (0, Play.Hero.GetAmmo ());
		// 310 more frames with no ammo leave no bullet behind.
		Play.Run (310);
		Assert.Empty (Tagged ("bullet"));
	}
}
