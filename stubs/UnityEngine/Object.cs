// Stand-in for the Unity engine: objects, components and behaviours, written from what src/ calls.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		public static implicit operator bool (Object o) {
			return !ReferenceEquals (o, null) && !o.destroyed;
		}
		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
			// The copy is active even when the original is not, unlike Unity, which keeps the
			// original's active state.
			var copy = new GameObject (original.name);
			copy.tag = original.tag;
			copy.layer = original.layer;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (var c in original.components) {
				if (c is Transform) {
					continue;
				}
				// The copy is shallow, so fields pointing at the original's components keep
				// pointing there, unlike Unity, which redirects them to the clone.
				var k = (Component)c.MemberwiseClone ();
				k.gameObject = copy;
				if (k is MonoBehaviour m) {
					m.started = false;
				}
				copy.components.Add (k);
			}
			return copy;
		}
		public static void Destroy (GameObject obj) {
			Engine.doomed.Add (obj);
		}
		public static T FindObjectOfType<T> () where T : Object {
			return (T)FindObjectOfType (typeof (T));
		}
		public static Object FindObjectOfType (System.Type type) {
			foreach (var g in GameObject.all) {
				if (g.activeSelf) {
					foreach (var c in g.components) {
						if (type.IsInstanceOfType (c)) {
							return c;
						}
					}
				}
			}
			return null;
		}
	}

	public class GameObject : Object {
		public static List<GameObject> all = new List<GameObject> ();
		public List<Component> components = new List<Component> ();
		public Transform transform;
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf = true;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			all.Add (this);
		}
		public T AddComponent<T> () where T : Component, new () {
			var c = new T ();
			c.gameObject = this;
			components.Add (c);
			return c;
		}
		public T GetComponent<T> () where T : Component {
			return components.OfType<T> ().FirstOrDefault ();
		}
		public void SetActive (bool value) {
			activeSelf = value;
		}
		public bool CompareTag (string tag) {
			return this.tag == tag;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation;
		public Transform parent;

		public void Rotate (float x, float y, float z) {
			rotation.eulerAngles = rotation.eulerAngles + new Vector3 (x, y, z);
		}
		public void SetParent (Transform parent) {
			this.parent = parent;
		}
	}
}
