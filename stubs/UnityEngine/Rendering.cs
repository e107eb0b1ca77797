// Stand-in for the Unity engine (not Unity's code): cameras, visibility, GUI, materials and image effects,
// audio, animation and particles. Nothing is drawn and no sound is made; each keeps the state scripts read.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Camera : Behaviour {
		internal float fieldOfView = 60;

		public static Camera main {
			get {
				foreach (Camera c in Engine.All<Camera> ()) if (c.enabled && c.tag == "MainCamera") return c;
				return null;
			}
		}

		float TanHalf { get { return (float)Math.Tan (fieldOfView * Mathf.Deg2Rad / 2); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }

		// z of the result is the distance along the camera's forward.
		public Vector3 WorldToScreenPoint (Vector3 position) {
			Vector3 p = Quaternion.Inverse (transform.rotation) * (position - transform.position);
			float x = p.x / (p.z * TanHalf * Aspect), y = p.y / (p.z * TanHalf);
			return new Vector3 ((x + 1) / 2 * Screen.width, (y + 1) / 2 * Screen.height, p.z);
		}

		public Vector3 ScreenToWorldPoint (Vector3 position) {
			float z = position.z;
			Vector3 p = new Vector3 ((position.x / Screen.width * 2 - 1) * z * TanHalf * Aspect, (position.y / Screen.height * 2 - 1) * z * TanHalf, z);
			return transform.position + transform.rotation * p;
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		internal bool visible;
		public bool isVisible { get { return visible; } }

		internal void SetVisible (bool value) {
			if (visible == value) return;
			visible = value;
			Engine.SendToObject (gameObject, value ? "OnBecameVisible" : "OnBecameInvisible");
		}

		// Visible: enabled, and its object in front of an active camera and inside the screen.
		internal static void UpdateVisibility () {
			List<Camera> cameras = Engine.All<Camera> ().FindAll (c => c.enabled);
			foreach (Renderer r in Engine.All<Renderer> ()) {
				bool seen = false;
				foreach (Camera c in cameras) {
					Vector3 p = c.WorldToScreenPoint (r.transform.position);
					seen |= p.z > 0.3f && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
				}
				r.SetVisible (r.enabled && seen);
			}
		}
	}

	public class GUITexture : Behaviour {
		public Rect pixelInset;
	}

	public class GUIText : Behaviour {
		public string text = "";
	}

	public class GUIStyle { }

	public static class GUI {
		public static void Label (Rect position, string text, GUIStyle style) { }

		// True in the frame mouse 0 goes down inside position; GUI y runs from the top.
		public static bool Button (Rect position, string text, GUIStyle style) {
			Vector3 m = Input.mousePosition;
			return Input.GetMouseButtonDown (0) && position.Contains (new Vector3 (m.x, Screen.height - m.y, 0));
		}
	}

	public class Shader : Object {
		public bool isSupported { get { return true; } }
		// Host member: no shader runs here, so every name gives a supported shader.
		public static Shader Find (string name) { return new Shader { name = name }; }
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class RenderTexture : Texture {
		// Host members: what the last Blit into this texture drew, and with which material.
		public Texture source { get; internal set; }
		public Material material { get; internal set; }
	}

	public class Material : Object {
		readonly Dictionary<string, float> floats = new Dictionary<string, float> ();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture> ();
		public Material (Shader shader) { }
		public void SetFloat (string name, float value) { floats[name] = value; }
		public float GetFloat (string name) { float v; return floats.TryGetValue (name, out v) ? v : 0; }
		public void SetTexture (string name, Texture value) { textures[name] = value; }
		public Texture GetTexture (string name) { Texture t; return textures.TryGetValue (name, out t) ? t : null; }
	}

	public static class Graphics {
		public static void Blit (Texture source, RenderTexture dest, Material mat) {
			dest.source = source;
			dest.material = mat;
		}
	}

	public class AudioSource : Behaviour {
		public bool isPlaying { get; private set; }
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public class Animation : Behaviour {
		string playing;
		public void Play (string animation) { playing = animation; }
		public void CrossFade (string animation) { playing = animation; }
		public bool IsPlaying (string name) { return playing == name; }
	}

	// Stands in for the controller asset too: "Base Layer.Idle" at first, "Base Layer.X" once bool "IsX" is set.
	public class Animator : Behaviour {
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool> ();
		string state = "Base Layer.Idle";
		public void SetBool (string name, bool value) {
			bools[name] = value;
			if (value && name.StartsWith ("Is")) state = "Base Layer." + name.Substring (2);
		}
		public bool GetBool (string name) { bool v; return bools.TryGetValue (name, out v) && v; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex) { return new AnimatorStateInfo (state); }
	}

	public struct AnimatorStateInfo {
		readonly string state;
		internal AnimatorStateInfo (string state) { this.state = state; }
		public bool IsName (string name) { return state == name; }
	}

	public class ParticleEmitter : Component {
		public bool emit;
	}
}
