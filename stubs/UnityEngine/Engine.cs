// Stand-in for the Unity engine (not Unity's code): the frame loop of the player, messages, destroys and
// level loads (Engine is the host's side), and Time, Input, Screen, Application, Debug and SystemInfo.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject> ();
		static List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>> ();
		static int pendingLevel = -1;
		internal static int frameCount;
		static Component hovered;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();

		// Host members: builds scene i on a level load, the application asked to quit, script errors so far.
		public static Action<int> sceneLoader;
		public static bool quit;
		public static int errors;

		// Host member: empties the engine for a new run.
		public static void Reset () {
			objects.Clear (); pendingDestroys.Clear (); pendingLevel = -1; frameCount = 0; hovered = null;
			quit = false; errors = 0; Time.time = 0; Time.deltaTime = 0; Application.loadedLevel = 0;
			Input.Reset (); Physics.Reset ();
			Screen.width = 960; Screen.height = 600; SystemInfo.supportsImageEffects = true;
		}

		// Host member: the components of type T on active objects, in the order the objects were made.
		public static List<T> All<T> () where T : Component {
			List<T> list = new List<T> ();
			foreach (GameObject go in objects)
				if (go.activeInHierarchy) foreach (Component c in go.components) if (c is T && !c.destroyed) list.Add ((T)c);
			return list;
		}

		static bool Live (MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		// Host member: runs one frame of deltaTime seconds.
		public static void Frame (float deltaTime) {
			frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			for (bool any = true; any;) {
				any = false;
				foreach (MonoBehaviour b in All<MonoBehaviour> ())
					if (!b.started && Live (b)) { b.started = true; any = true; Send (b, "Start"); }
			}
			Physics.Step ();
			MouseEvents ();
			Broadcast ("Update");
			foreach (MonoBehaviour b in All<MonoBehaviour> ()) if (b.started && Live (b)) RunCoroutines (b);
			Broadcast ("LateUpdate");
			Renderer.UpdateVisibility ();
			Broadcast ("OnGUI");
			foreach (Camera cam in All<Camera> ())
				if (cam.enabled) SendToObject (cam.gameObject, "OnRenderImage", new RenderTexture (), new RenderTexture ());
			DestroyDue ();
			if (pendingLevel >= 0) LoadLevelNow ();
			Input.EndFrame ();
		}

		static void Broadcast (string message) {
			foreach (MonoBehaviour b in All<MonoBehaviour> ()) if (b.started && Live (b)) Send (b, message);
		}

		internal static MethodInfo FindMethod (Type type, string name, int args) {
			string key = type.FullName + "." + name + "/" + args;
			MethodInfo found;
			if (methods.TryGetValue (key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters ().Length == args) { found = m; break; }
			methods[key] = found;
			return found;
		}

		// Sends a message by name; an exception in the script is written to the log and counted, as the player does.
		internal static void Send (MonoBehaviour b, string message, params object[] args) {
			MethodInfo m = FindMethod (b.GetType (), message, args.Length);
			if (m == null) return;
			try {
				m.Invoke (b, args);
			} catch (TargetInvocationException e) {
				errors++;
				Console.Error.WriteLine ("Exception in " + b.GetType ().Name + "." + message + ": " + e.InnerException);
			}
		}

		internal static void SendToObject (GameObject go, string message, params object[] args) {
			foreach (Component c in go.components.ToArray ())
				if (c is MonoBehaviour && Live ((MonoBehaviour)c)) Send ((MonoBehaviour)c, message, args);
		}

		// Runs a coroutine to its next yield; false once it has ended.
		internal static bool Step (Coroutine c) {
			if (!c.routine.MoveNext ()) return false;
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.frame = frameCount;
			c.resumeAt = wait == null ? 0 : Time.time + wait.seconds - 1e-4f;
			return true;
		}

		static void RunCoroutines (MonoBehaviour b) {
			foreach (Coroutine c in b.coroutines.ToArray ()) {
				if (c.frame >= frameCount || Time.time < c.resumeAt) continue;
				bool alive = false;
				try {
					alive = Step (c);
				} catch (Exception e) {
					errors++;
					Console.Error.WriteLine ("Exception in " + b.GetType ().Name + " coroutine: " + e);
				}
				if (!alive) b.coroutines.Remove (c);
			}
		}

		static void MouseEvents () {
			Component target = null;
			foreach (GUITexture g in All<GUITexture> ()) {
				Rect r = g.pixelInset;
				r.x += g.transform.position.x * Screen.width;
				r.y += g.transform.position.y * Screen.height;
				if (g.enabled && r.Contains (Input.mousePosition)) { target = g; break; }
			}
			Camera cam = Camera.main;
			if (target == null && cam != null) {
				Vector3 dir = cam.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 1)) - cam.transform.position;
				RaycastHit hit;
				if (Physics.Cast (cam.transform.position, dir * 10000, false, out hit)) target = hit.collider;
			}
			if (hovered != target) {
				if (hovered) SendToObject (hovered.gameObject, "OnMouseExit");
				hovered = target;
				if (target) SendToObject (target.gameObject, "OnMouseEnter");
			}
			if (!target) return;
			SendToObject (target.gameObject, "OnMouseOver");
			if (Input.GetMouseButtonDown (0)) SendToObject (target.gameObject, "OnMouseDown");
		}

		internal static GameObject Clone (GameObject source, Vector3 position, Quaternion rotation) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject copy = CloneTree (source, map);
			copy.name = source.name + "(Clone)";
			// Clones are always made active here, unlike Unity's Instantiate, which keeps the
			// source's active state; so the inactive prefabs give active copies.
			copy.activeSelf = true;
			copy.transform.parentTransform = null;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			// References to parts of the original point at the matching parts of the copy.
			foreach (Object o in map.Values) {
				if (!(o is Component)) continue;
				for (Type t = o.GetType (); t != typeof (Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						Object value = f.GetValue (o) as Object;
						if ((object)value != null && map.ContainsKey (value)) f.SetValue (o, map[value]);
					}
			}
			foreach (MonoBehaviour b in copy.GetComponentsInTree<MonoBehaviour> ())
				if (Live (b)) Send (b, "OnEnable");
			return copy;
		}

		static GameObject CloneTree (GameObject source, Dictionary<Object, Object> map) {
			GameObject go = new GameObject (source.name);
			go.tag = source.tag;
			go.activeSelf = source.activeSelf;
			go.components.Clear ();
			map[source] = go;
			foreach (Component c in source.components) {
				Component copy = (Component)c.CloneRaw ();
				copy.gameObject = go;
				if (copy is Transform) {
					((Transform)copy).children = new List<Transform> ();
					go.transform = (Transform)copy;
				}
				if (copy is MonoBehaviour) {
					((MonoBehaviour)copy).started = false;
					((MonoBehaviour)copy).coroutines = new List<Coroutine> ();
				}
				if (copy is Renderer) ((Renderer)copy).visible = false;
				go.components.Add (copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children) {
				GameObject childCopy = CloneTree (child.gameObject, map);
				childCopy.transform.parentTransform = go.transform;
				go.transform.children.Add (childCopy.transform);
			}
			return go;
		}

		internal static List<T> GetComponentsInTree<T> (this GameObject go) where T : Component {
			List<T> list = new List<T> ();
			foreach (Component c in go.components) if (c is T) list.Add ((T)c);
			foreach (Transform child in go.transform.children) list.AddRange (child.gameObject.GetComponentsInTree<T> ());
			return list;
		}

		internal static void ScheduleDestroy (Object obj, float due) {
			int i = pendingDestroys.FindIndex (p => ReferenceEquals (p.Key, obj));
			if (i < 0) pendingDestroys.Add (new KeyValuePair<Object, float> (obj, due));
			else if (due < pendingDestroys[i].Value) pendingDestroys[i] = new KeyValuePair<Object, float> (obj, due);
		}

		static void DestroyDue () {
			for (bool any = true; any;) {
				any = false;
				foreach (KeyValuePair<Object, float> p in pendingDestroys.ToArray ()) {
					if (p.Value > Time.time + 1e-4f) continue;
					pendingDestroys.Remove (p);
					DestroyNow (p.Key);
					any = true;
				}
			}
		}

		internal static void DestroyNow (Object obj) {
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go == null) {
				obj.destroyed = true;
				if (obj is Component) ((Component)obj).gameObject.components.Remove ((Component)obj);
				return;
			}
			bool wasActive = go.activeInHierarchy;
			if (wasActive) {
				foreach (Renderer r in go.GetComponentsInTree<Renderer> ()) r.SetVisible (false);
				foreach (MonoBehaviour b in go.GetComponentsInTree<MonoBehaviour> ()) if (Live (b)) Send (b, "OnDisable");
				foreach (MonoBehaviour b in go.GetComponentsInTree<MonoBehaviour> ()) if (!b.destroyed) Send (b, "OnDestroy");
			}
			go.transform.parent = null;
			MarkDestroyed (go);
		}

		static void MarkDestroyed (GameObject go) {
			go.destroyed = true;
			objects.Remove (go);
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform.children) MarkDestroyed (child.gameObject);
		}

		internal static void RequestLevel (int level) { pendingLevel = level; }

		static void LoadLevelNow () {
			int level = pendingLevel;
			pendingLevel = -1;
			foreach (GameObject go in objects.ToArray ())
				if (go.transform.parent == null && !go.keptOnLoad) DestroyNow (go);
			DestroyDue ();
			Application.loadedLevel = level;
			if (sceneLoader != null) sceneLoader (level);
		}
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		/// <summary>
		/// A constant here; in Unity fixedDeltaTime is a property that scripts can set, 0.02 by
		/// default.
		/// </summary>
		public const float fixedDeltaTime = 0.02f;
	}

	public static class Input {
		static readonly HashSet<string> held = new HashSet<string> (), down = new HashSet<string> (), up = new HashSet<string> ();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();
		public static Vector3 mousePosition;

		internal static void Reset () { held.Clear (); down.Clear (); up.Clear (); axes.Clear (); mousePosition = Vector3.zero; }
		internal static void EndFrame () { down.Clear (); up.Clear (); }

		// Host members: hold or let go a key or mouse button by Unity's name, set an axis.
		public static void Press (string key) { if (held.Add (key)) down.Add (key); }
		public static void Release (string key) { if (held.Remove (key)) up.Add (key); }
		public static void SetAxis (string name, float value) { axes[name] = value; }

		/// <summary>
		/// Any name is accepted here and one never pressed gives false; Unity throws for a key name
		/// it does not know.
		/// </summary>
		public static bool GetKey (string key) { return held.Contains (key); }
		public static bool GetKeyDown (string key) { return down.Contains (key); }
		public static bool GetMouseButton (int button) { return held.Contains ("mouse " + button); }
		public static bool GetMouseButtonDown (int button) { return down.Contains ("mouse " + button); }
		public static bool GetMouseButtonUp (int button) { return up.Contains ("mouse " + button); }
		/// <summary>
		/// An axis never set gives 0 here; Unity throws for an axis not defined in its input
		/// settings.
		/// </summary>
		public static float GetAxis (string name) { float v; return axes.TryGetValue (name, out v) ? v : 0; }
	}

	public static class Screen {
		/// <summary>
		/// Plain fields that Reset sets to 960 by 600; in Unity these are read-only and follow the
		/// real window.
		/// </summary>
		public static int width = 960;
		public static int height = 600;
		public static bool lockCursor;
	}

	public static class Application {
		public static int loadedLevel { get; internal set; }
		public static void LoadLevel (int index) { Engine.RequestLevel (index); }
		/// <summary>
		/// Only sets Engine.quit, so the current frame runs on and the host stops afterwards;
		/// Unity's Quit ends the player.
		/// </summary>
		public static void Quit () { Engine.quit = true; }
	}

	public static class Debug {
		public static void Log (object message) { Console.Error.WriteLine (message); }
		/// <summary>
		/// Draws nothing here; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine (Vector3 start, Vector3 end, Color color) { }
	}

	public static class SystemInfo {
		public static bool supportsImageEffects = true;
	}
}
