// Stand-in for the Unity engine: vectors, rotation, colours and the little maths that src/ calls.
namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}
		public static implicit operator Vector3 (Vector2 v) {
			return new Vector3 (v.x, v.y, 0);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
		/// <summary>
		/// Any index other than 0 or 1 gives z, unlike Unity, which throws for indices past 2.
		/// </summary>
		public float this [int i] { get { return i == 0 ? x : i == 1 ? y : z; } }
		public float magnitude { get { return (float)System.Math.Sqrt (x * x + y * y + z * z); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}
		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}
		public static Vector3 operator * (Vector3 a, float d) {
			return new Vector3 (a.x * d, a.y * d, a.z * d);
		}
		// Turns a towards b by the share t of the angle between them, and its length from a's to b's.
		public static Vector3 Slerp (Vector3 a, Vector3 b, float t) {
			t = System.Math.Clamp (t, 0f, 1f);
			float ma = a.magnitude, mb = b.magnitude;
			float angle = ma * mb == 0 ? 0 : (float)System.Math.Acos (System.Math.Clamp ((a.x * b.x + a.y * b.y + a.z * b.z) / (ma * mb), -1f, 1f));
			if (angle < 0.0001f) {
				return a + (b - a) * t;
			}
			float s = (float)System.Math.Sin (angle);
			Vector3 dir = a * ((float)System.Math.Sin ((1 - t) * angle) / (s * ma)) + b * ((float)System.Math.Sin (t * angle) / (s * mb));
			return dir * (ma + (mb - ma) * t);
		}
	}

	// Holds Euler angles in degrees.
	public struct Quaternion {
		public Vector3 eulerAngles;
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
		public static Color black { get { return new Color (0, 0, 0, 1); } }
		public static Color yellow { get { return new Color (1, 1, 0, 1); } }
		public static Color red { get { return new Color (1, 0, 0, 1); } }
	}

	public static class Mathf {
		public static float Abs (float f) {
			return System.Math.Abs (f);
		}
	}

	public static class Random {
		static System.Random rng = new System.Random ();

		public static int Range (int min, int max) {
			return rng.Next (min, max);
		}
		public static float Range (float min, float max) {
			// Can never return max, unlike Unity's float Range, which includes it.
			return min + (float)rng.NextDouble () * (max - min);
		}
	}
}
