// Stand-in for Unity's UnityEngine, not the engine itself: vectors, rotations, Mathf, Random and
// LayerMask, with only the members that the game scripts and the example host call.
using System;

namespace UnityEngine {

	public struct Vector2 {
		public float x;
		public float y;

		public Vector2(float x, float y){
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero {
			get { return new Vector2 (0, 0); }
		}

		public float magnitude {
			get { return (float)Math.Sqrt (x * x + y * y); }
		}

		public Vector2 normalized {
			get { return magnitude > 1e-5f ? this / magnitude : zero; }
		}

		public static float Distance(Vector2 a, Vector2 b){
			return (a - b).magnitude;
		}

		public static Vector2 operator -(Vector2 a, Vector2 b){
			return new Vector2 (a.x - b.x, a.y - b.y);
		}

		public static Vector2 operator *(Vector2 a, float d){
			return new Vector2 (a.x * d, a.y * d);
		}

		public static Vector2 operator /(Vector2 a, float d){
			return new Vector2 (a.x / d, a.y / d);
		}

		public static implicit operator Vector3(Vector2 v){
			return new Vector3 (v.x, v.y, 0);
		}

		public static implicit operator Vector2(Vector3 v){
			return new Vector2 (v.x, v.y);
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z){
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero {
			get { return new Vector3 (0, 0, 0); }
		}

		public static Vector3 up {
			get { return new Vector3 (0, 1, 0); }
		}

		public float magnitude {
			get { return (float)Math.Sqrt (x * x + y * y + z * z); }
		}

		public Vector3 normalized {
			get { return magnitude > 1e-5f ? this * (1 / magnitude) : zero; }
		}

		public void Set(float newX, float newY, float newZ){
			x = newX;
			y = newY;
			z = newZ;
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t){
			return a + (b - a) * Mathf.Clamp (t, 0, 1);
		}

		public static Vector3 Scale(Vector3 a, Vector3 b){
			return new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b){
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b){
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d){
			return new Vector3 (a.x * d, a.y * d, a.z * d);
		}
	}

	/// <summary>
	/// Holds its Euler angles, the only form the scripts build it from.
	/// </summary>
	public struct Quaternion {
		/// <summary>
		/// Unity's Quaternion holds x, y, z and w and converts Euler angles into them; this one
		/// keeps only the angles it was given.
		/// </summary>
		public Vector3 eulerAngles;

		public static Quaternion Euler(float x, float y, float z){
			return new Quaternion { eulerAngles = new Vector3 (x, y, z) };
		}

		public static Quaternion Euler(Vector3 euler){
			return new Quaternion { eulerAngles = euler };
		}
	}

	public static class Mathf {
		public static float Clamp(float value, float min, float max){
			return value < min ? min : value > max ? max : value;
		}

		public static float Lerp(float a, float b, float t){
			return a + (b - a) * Clamp (t, 0, 1);
		}
	}

	public static class Random {
		static System.Random random = new System.Random ();

		public static void InitState(int seed){
			// A seed here gives System.Random's sequence, so seeded runs repeat, but not with the
			// numbers Unity's own generator gives for that seed.
			random = new System.Random (seed);
		}

		/// <summary>
		/// max is exclusive.
		/// </summary>
		public static int Range(int min, int max){
			return random.Next (min, max);
		}

		/// <summary>
		/// max is inclusive.
		/// </summary>
		public static float Range(float min, float max){
			return min + (max - min) * random.Next (0x1000001) / 0x1000000;
		}
	}

	public struct LayerMask {
		public int value;

		public static implicit operator int(LayerMask mask){
			return mask.value;
		}

		public static implicit operator LayerMask(int value){
			return new LayerMask { value = value };
		}
	}
}
