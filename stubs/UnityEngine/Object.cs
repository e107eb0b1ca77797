// Stand-in for the Unity engine (not Unity's code): objects, game objects, components, behaviours and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public enum HideFlags { None = 0, HideAndDontSave = 13 }

	public class Object {
		internal bool destroyed;
		string objectName = "";
		public HideFlags hideFlags;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull (Object o) { return (object)o == null || o.destroyed; }
		public static bool operator == (Object a, Object b) {
			if (IsNull (a) || IsNull (b)) return IsNull (a) && IsNull (b);
			return ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return !IsNull (o); }
		public override bool Equals (object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode () { return base.GetHashCode (); }

		public static void Destroy (Object obj) { Destroy (obj, 0); }
		public static void Destroy (Object obj, float t) { if (obj) Engine.ScheduleDestroy (obj, Time.time + t); }
		public static void DestroyImmediate (Object obj) { if (obj) Engine.DestroyNow (obj); }
		public static void DontDestroyOnLoad (Object obj) {
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			// Climbs to the root, so a child object keeps its whole hierarchy across loads; Unity
			// applies this only to root objects.
			if (go) go.transform.root.gameObject.keptOnLoad = true;
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = Engine.Clone (source, position, rotation);
			if (original is GameObject) return copy;
			return copy.components[source.components.IndexOf ((Component)original)];
		}

		internal Object CloneRaw () { Object o = (Object)MemberwiseClone (); o.destroyed = false; return o; }
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component> ();
		internal bool activeSelf = true;
		internal bool keptOnLoad;
		public string tag = "Untagged";
		public Transform transform { get; internal set; }

		public GameObject (string name) {
			this.name = name;
			transform = new Transform ();
			transform.gameObject = this;
			components.Add (transform);
			Engine.objects.Add (this);
		}

		internal bool activeInHierarchy {
			get { return !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		// Host member: scenes build prefabs as inactive objects.
		public void SetActive (bool value) { activeSelf = value; }

		public T AddComponent<T> () where T : Component, new () {
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			if (c is MonoBehaviour && activeInHierarchy) Engine.Send ((MonoBehaviour)(Component)c, "OnEnable");
			return c;
		}

		public T GetComponent<T> () where T : class {
			foreach (Component c in components) if (c is T && !c.destroyed) return c as T;
			return null;
		}

		public static GameObject Find (string name) {
			// A name with / in it is matched whole here, while Unity reads it as a path in the
			// hierarchy.
			foreach (GameObject go in Engine.objects) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			// A tag that is not defined gives null in this stub, unlike Unity, which throws.
			foreach (GameObject go in Engine.objects) if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}

		public AudioSource audio { get { return GetComponent<AudioSource> (); } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public Animation animation { get { return GetComponent<Animation> (); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter> (); } }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T> () where T : class { return gameObject.GetComponent<T> (); }
		public AudioSource audio { get { return gameObject.audio; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Animation animation { get { return gameObject.animation; } }
		public ParticleEmitter particleEmitter { get { return gameObject.particleEmitter; } }
	}

	public class Behaviour : Component {
		bool isEnabled = true;
		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour && gameObject.activeInHierarchy) Engine.Send ((MonoBehaviour)this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class Coroutine {
		internal IEnumerator routine;
		internal int frame;
		internal float resumeAt;
		internal string method;
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		internal List<Coroutine> coroutines = new List<Coroutine> ();

		public Coroutine StartCoroutine (IEnumerator routine) {
			Coroutine c = new Coroutine { routine = routine };
			if (Engine.Step (c)) coroutines.Add (c);
			return c;
		}

		public Coroutine StartCoroutine (string methodName) {
			MethodInfo m = Engine.FindMethod (GetType (), methodName, 0);
			Coroutine c = StartCoroutine ((IEnumerator)m.Invoke (this, null));
			c.method = methodName;
			return c;
		}

		public void StopCoroutine (string methodName) { coroutines.RemoveAll (c => c.method == methodName); }
	}

	public class Transform : Component {
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		// Host member: places this transform under a parent, keeping its local values.
		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null) parentTransform.children.Remove (this);
				parentTransform = value;
				if (value != null) value.children.Add (this);
			}
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }

		Vector3 TransformPoint (Vector3 p) {
			Vector3 local = localPos + localRot * Vector3.Scale (localScale, p);
			return parentTransform == null ? local : parentTransform.TransformPoint (local);
		}

		Vector3 InverseTransformPoint (Vector3 world) {
			Vector3 p = parentTransform == null ? world : parentTransform.InverseTransformPoint (world);
			p = Quaternion.Inverse (localRot) * (p - localPos);
			return new Vector3 (p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}

		public Vector3 position {
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint (localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint (value); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler (value.x, value.y, value.z); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Transform Find (string path) {
			Transform t = this;
			foreach (string part in path.Split ('/')) {
				t = t.children.Find (c => c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public void Translate (float x, float y, float z) { position += rotation * new Vector3 (x, y, z); }
		public void Rotate (float x, float y, float z) { localRot = localRot * Quaternion.Euler (x, y, z); }
		public void LookAt (Transform target) { LookAt (target.position, Vector3.up); }
		public void LookAt (Vector3 worldPosition, Vector3 worldUp) {
			if (Vector3.Distance (worldPosition, position) > 1e-6f) rotation = Quaternion.LookRotation (worldPosition - position, worldUp);
		}
	}

	[AttributeUsage (AttributeTargets.Class)]
	public class AddComponentMenu : Attribute { public AddComponentMenu (string menuName) { } }

	[AttributeUsage (AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }

	/// <summary>
	/// The type is ignored: AddComponent adds no required components here, while Unity adds any
	/// that are missing.
	/// </summary>
	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public RequireComponent (Type type) { } }
}
