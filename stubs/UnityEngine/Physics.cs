// Stand-in for the Unity engine (not Unity's code): box colliders, rigidbodies, collision and trigger
// messages, and line casts, kept plain.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	// An axis-aligned box of size around position + center.
	public class Collider : Component {
		public Vector3 size = Vector3.one;
		public Vector3 center;
		public bool isTrigger;

		internal Vector3 Min (Vector3 offset) { return transform.position + center - size / 2 + offset; }
		internal Vector3 Max (Vector3 offset) { return transform.position + center + size / 2 + offset; }

		internal bool Overlaps (Collider other, Vector3 offset) {
			Vector3 a0 = Min (offset), a1 = Max (offset), b0 = other.Min (Vector3.zero), b1 = other.Max (Vector3.zero);
			return a0.x < b1.x && b0.x < a1.x && a0.y < b1.y && b0.y < a1.y && a0.z < b1.z && b0.z < a1.z;
		}

		internal bool Holds (Vector3 p) {
			Vector3 a = Min (Vector3.zero), b = Max (Vector3.zero);
			return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z;
		}

		// Where along start + t * delta (t from 0 to 1) the segment enters the box, or -1.
		internal float Enter (Vector3 start, Vector3 delta) {
			Vector3 a = Min (Vector3.zero), b = Max (Vector3.zero);
			float t0 = 0, t1 = 1;
			float[] s = { start.x, start.y, start.z }, d = { delta.x, delta.y, delta.z }, lo = { a.x, a.y, a.z }, hi = { b.x, b.y, b.z };
			for (int i = 0; i < 3; i++) {
				if (Math.Abs (d[i]) < 1e-9f) {
					if (s[i] < lo[i] || s[i] > hi[i]) return -1;
					continue;
				}
				float ta = (lo[i] - s[i]) / d[i], tb = (hi[i] - s[i]) / d[i];
				t0 = Math.Max (t0, Math.Min (ta, tb));
				t1 = Math.Min (t1, Math.Max (ta, tb));
				if (t0 > t1) return -1;
			}
			return t0;
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1;
		public bool useGravity = true;
		public bool freezeRotation;

		public void AddForce (float x, float y, float z) { velocity += new Vector3 (x, y, z) * Time.fixedDeltaTime / mass; }
	}

	public class Collision {
		public GameObject gameObject { get; internal set; }
	}

	public struct RaycastHit {
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
	}

	public static class Physics {
		static HashSet<Tuple<Collider, Collider>> contacts = new HashSet<Tuple<Collider, Collider>> ();
		static HashSet<Tuple<Collider, Collider>> triggers = new HashSet<Tuple<Collider, Collider>> ();

		internal static void Reset () { contacts.Clear (); triggers.Clear (); }

		internal static void Step () {
			List<Collider> colliders = Engine.All<Collider> ();
			HashSet<Tuple<Collider, Collider>> nowContacts = new HashSet<Tuple<Collider, Collider>> ();
			foreach (Rigidbody body in Engine.All<Rigidbody> ()) {
				if (body.useGravity) body.velocity += new Vector3 (0, -9.81f, 0) * Time.deltaTime;
				Vector3 move = body.velocity * Time.deltaTime;
				bool blocked = false;
				foreach (Collider own in colliders) {
					if (own.gameObject != body.gameObject || own.isTrigger) continue;
					foreach (Collider other in colliders)
						if (other.gameObject != body.gameObject && !other.isTrigger && own.Overlaps (other, move) && !own.Overlaps (other, Vector3.zero)) {
							blocked = true;
							nowContacts.Add (Tuple.Create (own, other));
						}
				}
				// A blocked body stops dead and does not move that step, where Unity's solver
				// would move it up to the contact and let it slide.
				if (blocked) body.velocity = Vector3.zero;
				else body.transform.position += move;
			}
			foreach (Tuple<Collider, Collider> c in nowContacts)
				if (!contacts.Contains (c)) {
					Engine.SendToObject (c.Item1.gameObject, "OnCollisionEnter", new Collision { gameObject = c.Item2.gameObject });
					Engine.SendToObject (c.Item2.gameObject, "OnCollisionEnter", new Collision { gameObject = c.Item1.gameObject });
				}
			contacts = nowContacts;

			// As in Unity, a trigger pair counts only when one of the two objects has a Rigidbody.
			HashSet<Tuple<Collider, Collider>> nowTriggers = new HashSet<Tuple<Collider, Collider>> ();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					if ((a.isTrigger || b.isTrigger) && (a.rigidbody != null || b.rigidbody != null) && a.gameObject != b.gameObject && a.Overlaps (b, Vector3.zero))
						nowTriggers.Add (Tuple.Create (a, b));
				}
			foreach (Tuple<Collider, Collider> p in nowTriggers)
				if (!triggers.Contains (p)) {
					// Only enter messages are sent here: a pair that parts just drops out of the
					// set, where Unity would send OnTriggerExit.
					Engine.SendToObject (p.Item1.gameObject, "OnTriggerEnter", p.Item2);
					Engine.SendToObject (p.Item2.gameObject, "OnTriggerEnter", p.Item1);
				}
			triggers = nowTriggers;
		}

		// The nearest collider that start + t * delta enters, t from 0 to 1; one that holds start is not hit.
		internal static bool Cast (Vector3 start, Vector3 delta, bool solidOnly, out RaycastHit hit) {
			hit = new RaycastHit ();
			float best = 2;
			foreach (Collider c in Engine.All<Collider> ()) {
				if ((solidOnly && c.isTrigger) || c.Holds (start)) continue;
				float t = c.Enter (start, delta);
				if (t >= 0 && t < best) { best = t; hit.collider = c; hit.point = start + delta * t; }
			}
			return best <= 1;
		}

		public static bool Linecast (Vector3 start, Vector3 end, out RaycastHit hitInfo) {
			// Triggers are never hit here, while Unity's Linecast hits them by default.
			return Cast (start, end - start, true, out hitInfo);
		}
	}
}
