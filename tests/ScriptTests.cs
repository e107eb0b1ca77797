/*
 * Unit tests for single gameplay and camera scripts, each built on a fresh Play.Reset scene:
 * follow camera, mouse look, cursor follower, effect button, debris, dust and image effects.
 * Helpers create a camera tagged MainCamera and named objects at positions. Follower and Looker
 * build a scene, run a fixed number of frames and return the script for assertions. Recorder,
 * added after an image effect, captures the textures the camera passes to OnRenderImage, so a test
 * can check what the effect drew.
 */
using UnityEngine;
using Xunit;

// Records what the camera hands to its image effects.
public class Recorder : MonoBehaviour {
	/// <summary>
	/// Both stay null until a frame renders; they are read only after Play.Run.
	/// </summary>
	public RenderTexture source, destination;
	void OnRenderImage (RenderTexture s, RenderTexture d) { source = s; destination = d; }
}

public class ScriptTests {
	static Camera MainCamera (Vector3 position) {
		GameObject go = new GameObject ("Main Camera");
		// The MainCamera tag is the one Unity's Camera.main looks up.
		go.tag = "MainCamera";
		go.transform.position = position;
		return go.AddComponent<Camera> ();
	}

	static GameObject Thing (string name, Vector3 position) {
		GameObject go = new GameObject (name);
		go.transform.position = position;
		return go;
	}

	/// <summary>
	/// Yaw 90 points the car along +x, so the spot 10 behind and 5 above is (-10, 5, 0). The
	/// optional wall is a 1x20x1 collider tagged obstacleTag. 300 frames let the camera settle.
	/// </summary>
	static cameraController Follower (string obstacleTag, float yaw = 90, float wallX = -5, float wallZ = 0) {
		Play.Reset ();
		GameObject car = Thing ("car", Vector3.zero);
		car.tag = "J3";
		car.transform.rotation = Quaternion.Euler (0, yaw, 0);
		cameraController follow = MainCamera (new Vector3 (0, 5, -10)).gameObject.AddComponent<cameraController> ();
		follow.target = car.transform;
		if (obstacleTag != null) {
			GameObject wall = Thing ("wall", new Vector3 (wallX, 0, wallZ));
			wall.tag = obstacleTag;
			wall.AddComponent<Collider> ().size = new Vector3 (1, 20, 1);
		}
		Play.Run (300);
		return follow;
	}

	[Fact]
	public void FollowCameraStaysBehindAndAbove () {
		cameraController follow = Follower (null);
		Assert.True (Vector3.Distance (new Vector3 (-10, 5, 0), follow.transform.position) < 0.05f);
		// Besides its position, the camera must face the car to within 0.1 degrees.
		Assert.True (Vector3.Angle (follow.target.position - follow.transform.position, follow.transform.forward) < 0.1f);
	}

	[Fact]
	public void FollowCameraPulledInFrontOfObstaclesButNotTerrain () {
		// A wall at x -5 stands between the car and the resting spot at -10, so the camera ends
		// nearer than -5.
		Assert.True (Follower ("Untagged").transform.position.x > -5);
		// The same wall tagged terrain is ignored, and the camera reaches its usual spot.
		Assert.True (Vector3.Distance (new Vector3 (-10, 5, 0), Follower ("terrain").transform.position) < 0.05f);
		// The check reaches from the target back to the camera, whatever the camera's yaw.
		Assert.True (Follower ("Untagged", 0, 0, -5).transform.position.z > -5);
		// A wall at x -16 lies beyond the camera's spot, so it does not pull the camera in.
		Assert.True (Vector3.Distance (new Vector3 (-10, 5, 0), Follower ("Untagged", 90, -16, 0).transform.position) < 0.05f);
	}

	/// <summary>
	/// Both mouse axes are held at 1 for the given number of frames; the gravity-free body keeps
	/// the head in place.
	/// </summary>
	static MouseLook Looker (MouseLook.RotationAxes axes, int frames) {
		Play.Reset ();
		GameObject head = Thing ("head", Vector3.zero);
		head.AddComponent<Rigidbody> ().useGravity = false;
		MouseLook look = head.AddComponent<MouseLook> ();
		look.axes = axes;
		Input.SetAxis ("Mouse X", 1);
		Input.SetAxis ("Mouse Y", 1);
		Play.Run (frames);
		return look;
	}

	[Fact]
	public void MouseLookTurnsByTheMouse () {
		MouseLook look = Looker (MouseLook.RotationAxes.MouseXAndY, 1);
		Assert.True (look.rigidbody.freezeRotation);
		// One frame turns 15 degrees each way: yaw 15 and pitch 345, which is -15.
		Assert.True (Vector3.Distance (new Vector3 (345, 15, 0), look.transform.localEulerAngles) < 0.01f);
	}

	[Fact]
	public void MouseLookAxesAndPitchClamp () {
		// Ten frames give yaw 150, while pitch stops at 300 (-60) instead of -150; MouseX alone
		// gives 45 in three frames with no pitch, and MouseY alone pitches only.
		Assert.True (Vector3.Distance (new Vector3 (300, 150, 0), Looker (MouseLook.RotationAxes.MouseXAndY, 10).transform.localEulerAngles) < 0.01f);
		Assert.True (Vector3.Distance (new Vector3 (0, 45, 0), Looker (MouseLook.RotationAxes.MouseX, 3).transform.localEulerAngles) < 0.01f);
		Assert.True (Vector3.Distance (new Vector3 (300, 0, 0), Looker (MouseLook.RotationAxes.MouseY, 10).transform.localEulerAngles) < 0.01f);
	}

	[Fact]
	public void CursorFollower () {
		Play.Reset ();
		Camera cam = MainCamera (Vector3.zero);
		GameObject follower = Thing ("follower", new Vector3 (0, 0, 10));
		follower.AddComponent<MoveToCursor> ();
		Input.mousePosition = new Vector3 (900, 100, 0);
		Play.Run (1);
		Vector3 onScreen = cam.WorldToScreenPoint (follower.transform.position);
		// The follower lands under the mouse at (900, 100) and keeps its depth of 10 from the
		// camera.
		Assert.True (Vector3.Distance (new Vector3 (900, 100, 10), onScreen) < 0.01f);
	}

	[Fact]
	public void EffectButton () {
		Play.Reset ();
		MainCamera (Vector3.zero);
		GameObject effect = Thing ("spark", Vector3.zero);
		effect.SetActive (false);
		GameObject button = Thing ("button", new Vector3 (0, 0, 10));
		button.AddComponent<Collider> ();
		Button script = button.AddComponent<Button> ();
		script.effectToPlay = effect.transform;
		script.effectPos = new Vector3 (1, 2, 3);
		Play.Run (1);
		// The click is aimed at the button straight ahead of the camera.
		Play.Click (480, 300);
		// No clone exists 22 frames after the click, and there is one two frames later at
		// effectPos.
		Play.Run (22);
		Assert.False (GameObject.Find ("spark(Clone)"));
		Play.Run (2);
		Assert.Equal (new Vector3 (1, 2, 3), GameObject.Find ("spark(Clone)").transform.position);
	}

	[Fact]
	public void DebrisFlungThenRemoved () {
		Play.Reset ();
		GameObject part = Thing ("part", Vector3.zero);
		Rigidbody body = part.AddComponent<Rigidbody> ();
		body.useGravity = false;
		part.AddComponent<DeathParts> ();
		Play.Run (1);
		// The first frame sets one random speed between 2 and 4 on all three axes.
		Assert.Equal (body.velocity.x, body.velocity.y);
		Assert.Equal (body.velocity.x, body.velocity.z);
		Assert.InRange (body.velocity.x, 2, 4);
		// The part still exists after 536 frames and is gone by 546.
		Play.Run (535);
		Assert.True (part);
		Play.Run (10);
		Assert.False (part);
	}

	[Fact]
	public void DustBurst () {
		Play.Reset ();
		GameObject dust = Thing ("dust", Vector3.zero);
		dust.AddComponent<Collider> ().isTrigger = true;
		ParticleEmitter emitter = dust.AddComponent<ParticleEmitter> ();
		Dust script = dust.AddComponent<Dust> ();
		script.leaf = Thing ("leaf", new Vector3 (0, 5, 0)).AddComponent<ParticleEmitter> ();
		GameObject walker = Thing ("walker", new Vector3 (3, 0, 0));
		walker.AddComponent<Collider> ();
		walker.AddComponent<Rigidbody> ().useGravity = false;
		Play.Run (1);
		// The walker 3 units away does not start the dust.
		Assert.False (emitter.emit);
		walker.transform.position = Vector3.zero;
		Play.Run (1);
		// Entering the trigger starts both the dust and the leaf emitter.
		Assert.True (emitter.emit && script.leaf.emit);
		Play.Run (178);
		Assert.True (emitter.emit);
		Play.Run (2);
		// Emission is still on 179 frames after entry and off by 181, although the walker never
		// leaves.
		Assert.False (emitter.emit || script.leaf.emit);
	}

	// The destination the camera's image effect of type T drew to in one frame.
	static RenderTexture Render<T> (System.Action<T> setup) where T : ImageEffectBase, new () {
		Play.Reset ();
		Camera cam = MainCamera (Vector3.zero);
		T effect = cam.gameObject.AddComponent<T> ();
		effect.shader = Shader.Find ("Hidden/Effect");
		setup (effect);
		Recorder recorder = cam.gameObject.AddComponent<Recorder> ();
		Play.Run (1);
		// The effect must have blitted the camera's own source into the destination.
		Assert.Same (recorder.source, recorder.destination.source);
		return recorder.destination;
	}

	[Fact]
	public void ImageEffectsSetTheirValuesAndBlit () {
		Texture ramp = new Texture2D ();
		// Edge detection sets its default threshold of 0.04 under the property name "_Treshold".
		Assert.Equal (0.04f, Render<EdgeDetectEffect> (e => { }).material.GetFloat ("_Treshold"), 5);
		Assert.Same (ramp, Render<ColorCorrectionEffect> (e => e.textureRamp = ramp).material.GetTexture ("_RampTex"));
		Material gray = Render<GrayscaleEffect> (e => { e.textureRamp = ramp; e.rampOffset = 0.3f; }).material;
		Assert.Same (ramp, gray.GetTexture ("_RampTex"));
		Assert.Equal (0.3f, gray.GetFloat ("_RampOffset"));
	}

	[Fact]
	public void ImageEffectTurnsOffWithoutSupportOrShader () {
		Play.Reset ();
		Camera cam = MainCamera (Vector3.zero);
		GrayscaleEffect noShader = cam.gameObject.AddComponent<GrayscaleEffect> ();
		Play.Run (1);
		// With no shader set, the effect turns itself off in its first frame.
		Assert.False (noShader.enabled);
		SystemInfo.supportsImageEffects = false;
		GrayscaleEffect unsupported = cam.gameObject.AddComponent<GrayscaleEffect> ();
		unsupported.shader = Shader.Find ("Hidden/Grayscale Effect");
		Play.Run (1);
		// With a shader but no image effect support, it turns off as well.
		Assert.False (unsupported.enabled);
		// The flag is static and is restored before the next part of the test.
		SystemInfo.supportsImageEffects = true;
		GrayscaleEffect working = cam.gameObject.AddComponent<GrayscaleEffect> ();
		working.shader = unsupported.shader;
		Recorder recorder = cam.gameObject.AddComponent<Recorder> ();
		Play.Run (1);
		Material material = recorder.destination.material;
		Assert.True (material);
		working.enabled = false;
		// Disabling the effect at once destroys its material, with no extra frame, and Unity's
		// bool conversion then reports false.
		Assert.False (material);
	}
}
