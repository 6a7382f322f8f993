// Stand-in for the Unity engine: plain physics of axis-aligned boxes, raycasts and a top-down orthographic camera.
using System.Collections.Generic;

namespace UnityEngine {
	public class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1f;
		internal Vector3 last;

		public void AddForce (Vector3 force) {
			velocity = velocity + force * (Time.deltaTime / mass);
		}
		public void AddForceAtPosition (Vector3 force, Vector3 position) {
			// The position is ignored, so no spin results, unlike Unity, which also adds torque.
			AddForce (force);
		}
	}

	// A box of the given size round its object's position.
	public class Collider : Component {
		public Vector3 size = new Vector3 (1, 1, 1);
	}

	public class Collision {
		public GameObject gameObject;
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray (Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit {
		public Vector3 point;
		public Collider collider;
	}

	// Looks straight down; the screen's centre lies under it and orthographicSize is the world's height from there to the screen's top edge.
	public class Camera : Behaviour {
		public float orthographicSize = 5f;

		public Ray ScreenPointToRay (Vector3 point) {
			float k = orthographicSize * 2 / Screen.height;
			Vector3 p = transform.position;
			return new Ray (new Vector3 (p.x + (point.x - Screen.width / 2f) * k, p.y, p.z + (point.y - Screen.height / 2f) * k), new Vector3 (0, -1, 0));
		}
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3 (0, -9.81f, 0);
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)> ();

		public static bool Raycast (Ray ray, out RaycastHit hit) {
			hit = new RaycastHit ();
			float best = float.MaxValue;
			foreach (var c in Colliders ()) {
				// Because near starts at 0, a ray hits a box that contains its origin, unlike
				// Unity, which skips such colliders.
				float near = 0, far = best;
				for (int k = 0; k < 3; k++) {
					float o = ray.origin [k], d = ray.direction [k];
					float lo = c.transform.position [k] - c.size [k] / 2, hi = lo + c.size [k];
					if (d == 0) {
						if (o < lo || o > hi) {
							far = -1;
						}
					} else {
						near = System.Math.Max (near, System.Math.Min ((lo - o) / d, (hi - o) / d));
						far = System.Math.Min (far, System.Math.Max ((lo - o) / d, (hi - o) / d));
					}
				}
				if (near <= far) {
					best = near;
					hit.point = ray.origin + ray.direction * near;
					hit.collider = c;
				}
			}
			return hit.collider != null;
		}

		static List<Collider> Colliders () {
			var list = new List<Collider> ();
			foreach (var g in GameObject.all) {
				var c = g.GetComponent<Collider> ();
				if (g.activeSelf && c != null) {
					list.Add (c);
				}
			}
			return list;
		}

		static bool Touching (Collider a, Collider b) {
			for (int k = 0; k < 3; k++) {
				if (Mathf.Abs (a.transform.position [k] - b.transform.position [k]) > (a.size [k] + b.size [k]) / 2 + 0.01f) {
					return false;
				}
			}
			return true;
		}

		// Moves the bodies, rests them on the boxes they fall onto and sends the collision messages.
		internal static void Step () {
			float dt = Time.deltaTime;
			foreach (var g in GameObject.all) {
				var r = g.GetComponent<Rigidbody> ();
				if (g.activeSelf && r != null) {
					r.last = g.transform.position;
					r.velocity = r.velocity + gravity * dt;
					g.transform.position = g.transform.position + r.velocity * dt;
				}
			}
			var cols = Colliders ();
			var now = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < cols.Count; i++) {
				for (int j = i + 1; j < cols.Count; j++) {
					Collider a = cols [i], b = cols [j];
					if (b.GetComponent<Rigidbody> () != null) {
						(a, b) = (b, a);
					}
					var r = a.GetComponent<Rigidbody> ();
					// Two bodies that overlap are reported as touching but are never pushed apart,
					// unlike Unity, which separates them.
					if (r == null || !Touching (a, b)) {
						continue;
					}
					float top = b.transform.position.y + b.size.y / 2;
					if (b.GetComponent<Rigidbody> () == null && r.last.y - a.size.y / 2 >= top - 0.01f) {
						a.transform.position.y = top + a.size.y / 2;
						if (r.velocity.y < 0) {
							r.velocity.y = 0;
						}
					}
					now.Add ((a, b));
					Send (a, b, contacts.Contains ((a, b)) ? "OnCollisionStay" : "OnCollisionEnter");
				}
			}
			foreach (var p in contacts) {
				if (!now.Contains (p) && p.Item1 && p.Item2) {
					Send (p.Item1, p.Item2, "OnCollisionExit");
				}
			}
			contacts = now;
		}

		static void Send (Collider a, Collider b, string message) {
			Engine.Send (a.gameObject, message, new Collision { gameObject = b.gameObject });
			Engine.Send (b.gameObject, message, new Collision { gameObject = a.gameObject });
		}
	}
}
