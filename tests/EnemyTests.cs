/*
 * Runs the game through Play and checks how the three enemies aim, fire, take damage, die and hold
 * their fire: the eyeBot drone, the SentryGun and the mAssaultTroop soldier. Every test starts
 * with Play.StartGame or Play.Reset, which reset the static engine and the game's static counters,
 * so any GameObject found before a restart is stale after it. Time moves only through Play.Run, at
 * 1/60 s a frame, and a key pressed with Input.Press stays down until it is released. The helpers
 * count enemy bullets near an object and explosion clones, fire J3's rifle at an index in J3's
 * enemy list, and fake hits with triggers that last one frame.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EnemyTests {
	static List<Bullet> EnemyBullets (GameObject near) {
		// The 3-unit radius keeps only shots still close to the given object, such as a gun or a
		// head, so shots that have flown on are not counted.
		return Engine.All<Bullet> ().FindAll (b => b.tag == "bulletEnemy" && Vector3.Distance (b.transform.position, near.transform.position) < 3);
	}

	static int Explosions () {
		// Searches every Transform, so each explosion is counted wherever it sits in the
		// hierarchy.
		return Engine.All<Transform> ().FindAll (t => t.name == "explosion(Clone)").Count;
	}

	static void FireAt (int target) {
		J3.SetCurrentTarget (target);
		// No Release follows, so the rifle button stays down through every frame the caller runs
		// next.
		Input.Press ("mouse 0");
	}

	// Runs frames until the enemy is gone, at most 20 s.
	static void RunWhile (GameObject enemy) {
		// enemy goes through Object's bool conversion, which turns false once it is destroyed;
		// 1200 frames of 1/60 s make the 20 s cap.
		for (int i = 0; enemy && i < 1200; i++) Play.Run (1);
	}

	[Fact]
	public void DroneShootsAtJ3AndDiesOfBullets () {
		Play.StartGame ();
		GameObject drone = GameObject.Find ("eyeBot");
		Vector3 j3 = GameObject.Find ("J3").transform.position;
		Play.Run (90);
		// 90 frames is 1.5 s, enough for the drone to turn within 20 degrees of J3.
		Assert.True (Vector3.Angle (j3 - drone.transform.position, drone.transform.forward) < 20);
		Assert.True (drone.animation.IsPlaying ("shoot"));
		// Index 0 throws when no enemy bullet is near the drone, which fails the test.
		Bullet shot = EnemyBullets (drone)[0];
		Assert.True (Vector3.Angle (j3 - shot.transform.position, shot.transform.forward) < 1);
		Assert.True (Play.Hero.GetHealth () < 200);
		FireAt (0);
		RunWhile (drone);
		Assert.False (drone);
		Assert.Equal (1, Explosions ());
		Assert.DoesNotContain ("eyeBot", J3.GetEnemyList ().ConvertAll (e => e.name));
	}

	[Fact]
	public void SentryGunShootsPairsAndDiesOfBullets () {
		Play.StartGame ();
		// With the drone and the soldier disabled, only the sentry fires, so the bullets and the
		// lost health come from it.
		Play.Get<EyeBot> ("eyeBot").enabled = false;
		Play.Get<soldierController> ("mAssaultTroop").enabled = false;
		GameObject sentry = GameObject.Find ("SentryGun");
		Transform head = sentry.transform.Find ("lookAtMesh");
		Vector3 aim = GameObject.Find ("J3.Mesh").transform.position + new Vector3 (0, 3, 0);
		while (EnemyBullets (head.gameObject).Count == 0) Play.Run (1);
		Assert.Equal (2, EnemyBullets (head.gameObject).Count);
		Play.Run (1);
		foreach (Bullet shot in EnemyBullets (head.gameObject))
			Assert.True (Vector3.Angle (aim - shot.transform.position, shot.transform.forward) < 1);
		Assert.True (Vector3.Angle (GameObject.Find ("J3").transform.position - head.position, head.forward) < 20);
		Assert.True (sentry.audio.isPlaying);
		Play.Run (60);
		Assert.True (Play.Hero.GetHealth () < 200);
		// Index 1 of J3's enemy list is the sentry; the list's order is eyeBot, SentryGun,
		// mAssaultTroop.
		FireAt (1);
		RunWhile (sentry);
		Assert.False (sentry);
		Assert.Equal (1, Explosions ());
	}

	[Fact]
	public void SoldierShootsAndDiesOfBullets () {
		Play.StartGame ();
		GameObject troop = GameObject.Find ("mAssaultTroop");
		Animator animator = troop.GetComponent<Animator> ();
		Play.Run (60);
		Assert.True (animator.GetBool ("IsShoot") && !animator.GetBool ("IsIdle"));
		Assert.NotEmpty (EnemyBullets (troop.transform.Find ("AssaultGun 1").gameObject));
		// Index 2 is the soldier.
		FireAt (2);
		for (int i = 0; !animator.GetBool ("IsDead") && i < 1200; i++) Play.Run (1);
		Assert.True (animator.GetCurrentAnimatorStateInfo (0).IsName ("Base Layer.Dead"));
		// The dead soldier is still there 80 frames after IsDead and gone 12 frames later, so it
		// is removed between 80 and 92 frames.
		Play.Run (80);
		Assert.True (troop);
		Play.Run (12);
		Assert.False (troop);
	}

	// A new trigger with the tag, on the target for one frame, times over.
	static void Hit (GameObject target, string tag, int times) {
		for (int i = 0; i < times; i++) {
			GameObject shot = new GameObject ("shot");
			shot.tag = tag;
			shot.AddComponent<Collider> ().isTrigger = true;
			shot.transform.position = target.transform.position;
			Play.Run (1);
			Object.Destroy (shot);
			Play.Run (1);
		}
	}

	[Fact]
	public void DeathByBulletHitsVersusByMissile () {
		Play.StartGame ();
		GameObject drone = GameObject.Find ("eyeBot"), sentry = GameObject.Find ("SentryGun"), troop = GameObject.Find ("mAssaultTroop");
		// 29 bullet hits leave the drone and the soldier alive and 39 leave the sentry alive; one
		// more hit then kills the drone and the soldier.
		Hit (drone, "bullet", 29);
		Hit (sentry, "bullet", 39);
		Hit (troop, "bullet", 29);
		Assert.True (drone && sentry && troop);
		Assert.Equal (0, Explosions ());
		Hit (drone, "bullet", 1);
		Assert.False (drone);
		Assert.Equal (1, Explosions ());
		// Hits tagged bulletEnemy do the soldier no damage.
		Hit (troop, "bulletEnemy", 5);
		Assert.True (troop);
		Hit (troop, "bullet", 1);
		Assert.True (troop.GetComponent<Animator> ().GetBool ("IsDead"));

		Play.StartGame ();
		sentry = GameObject.Find ("SentryGun");
		troop = GameObject.Find ("mAssaultTroop");
		// Each missile has the other enemy as its target: the one it hits takes the damage.
		foreach (GameObject enemy in new[] { sentry, troop }) {
			// Each missile starts inside one enemy while it homes on the other, so both hit on the
			// first frame.
			GameObject missle = (GameObject)Object.Instantiate (Play.Hero.missle, enemy.transform.position, Quaternion.identity);
			missle.GetComponent<Missle> ().SetTarget (enemy == sentry ? troop : sentry);
		}
		Play.Run (1);
		Assert.False (sentry);
		Assert.False (troop);
		// One from each missile, and the soldier's own; the sentry makes none.
		Assert.Equal (3, Explosions ());
		Assert.DoesNotContain ("SentryGun", J3.GetEnemyList ().ConvertAll (e => e.name));
	}

	// Between J3 and all three enemies.
	static void Wall () {
		Collider wall = new GameObject ("wall").AddComponent<Collider> ();
		wall.transform.position = new Vector3 (0, 5, 3);
		wall.size = new Vector3 (30, 10, 1);
	}

	[Fact]
	public void NoFireThroughWallsOrUpAtJ3 () {
		Play.Reset ();
		// Wrapping sceneLoader puts the wall in place as level 1 is built, before any enemy gets a
		// frame to shoot.
		Engine.sceneLoader = level => {
			Scenes.Build (level);
			if (level == 1) Wall ();
		};
		Scenes.Build (0);
		Play.Click (60, 400);
		Play.Run (120);
		Assert.Empty (Engine.All<Bullet> ());
		Assert.Equal (200, Play.Hero.GetHealth ());

		Play.Reset ();
		Engine.sceneLoader = level => {
			Scenes.Build (level);
			if (level != 1) return;
			GameObject j3 = GameObject.Find ("J3");
			// With gravity off, J3 stays at height 8, above the drone.
			j3.rigidbody.useGravity = false;
			j3.transform.position = new Vector3 (0, 8, 0);
		};
		Scenes.Build (0);
		Play.Click (60, 400);
		Play.Run (120);
		GameObject drone = GameObject.Find ("eyeBot");
		Assert.False (drone.animation.IsPlaying ("shoot"));
		Assert.Empty (EnemyBullets (drone));

		// A wall that comes between them once they shoot stops them too.
		Play.StartGame ();
		drone = GameObject.Find ("eyeBot");
		GameObject troop = GameObject.Find ("mAssaultTroop");
		Play.Run (90);
		Assert.True (drone.animation.IsPlaying ("shoot") && troop.GetComponent<Animator> ().GetBool ("IsShoot"));
		// Here the wall arrives only after the drone and soldier have started shooting.
		Wall ();
		Play.Run (60);
		Assert.Empty (EnemyBullets (drone));
		Assert.Empty (EnemyBullets (troop.transform.Find ("AssaultGun 1").gameObject));
	}

	[Fact]
	public void StandDownWhenJ3IsGoneOrBeyondReach () {
		Play.StartGame ();
		GameObject sentry = GameObject.Find ("SentryGun");
		Play.Run (60);
		Assert.True (sentry.audio.isPlaying);
		// Escape removes J3; by three frames later the sentry's sound has stopped as well.
		Input.Press ("escape");
		Play.Run (3);
		Assert.False (GameObject.Find ("J3"));
		Assert.False (sentry.audio.isPlaying);

		Play.StartGame ();
		GameObject drone = GameObject.Find ("eyeBot");
		sentry = GameObject.Find ("SentryGun");
		Animator animator = GameObject.Find ("mAssaultTroop").GetComponent<Animator> ();
		Play.Run (60);
		Assert.True (drone.animation.IsPlaying ("shoot") && animator.GetBool ("IsShoot"));
		// J3 moves 20 units back, and 60 frames later all three enemies must have stood down.
		GameObject.Find ("J3").transform.position = new Vector3 (0, 1, -20);
		Play.Run (60);
		Assert.True (drone.animation.IsPlaying ("idle") && sentry.animation.IsPlaying ("idle"));
		Assert.True (animator.GetBool ("IsIdle") && !animator.GetBool ("IsShoot"));
		Assert.Empty (EnemyBullets (drone));
	}
}
