// Stand-in for Unity's UnityEngine, not the engine itself: the little runtime that steps the scripts
// (frames, timers, Update, trigger contacts, visibility, scenes) and the input, screen and
// saved preferences that they read. Engine is this stand-in's own; the host drives it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		internal class Invocation {
			public MonoBehaviour target;
			public string method;
			public long due;
			public long rate;
		}

		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Invocation> invokes = new List<Invocation> ();
		internal static long now;
		internal static int pending = -1;
		static bool building;
		internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)> ();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();

		/// <summary>
		/// One builder a build index, as the build settings list the scenes.
		/// </summary>
		public static List<Action> scenes = new List<Action> ();
		public static int scene { get; private set; }
		public static bool quit { get; internal set; }

		/// <summary>
		/// Starts the player: forgets input and unsaved preferences, and loads scene 0.
		/// </summary>
		public static void Start(){
			quit = false;
			Input.held = Input.down = false;
			PlayerPrefs.ints = null;
			pending = 0;
			Load ();
		}

		/// <summary>
		/// Makes a built object an asset outside the scene, to be cloned by Instantiate.
		/// </summary>
		public static GameObject Prefab(GameObject root){
			foreach (GameObject o in root.Tree ()) {
				objects.Remove (o);
			}
			return root;
		}

		public static void Press(Vector3 position){
			Input.down = !Input.held;
			Input.held = true;
			Input.mousePosition = position;
		}

		public static void Release(){
			Input.held = false;
		}

		public static void Key(KeyCode key){
			Input.key = key;
		}

		/// <summary>
		/// One frame, 0.01 s unless a slower one is asked for: triggers, Update, timers, visibility,
		/// then a scene load.
		/// </summary>
		public static void Step(float seconds = 0.01f){
			now += Milliseconds (seconds);
			Touch ();
			foreach (GameObject o in objects.ToList ()) {
				if (o.activeInHierarchy) {
					Send (o, "Update");
				}
			}
			// Timers set from a timer wait for the next frame; a repeating one faster than the frame
			// runs as many times as its rate fits in it.
			HashSet<Invocation> before = invokes.ToHashSet ();
			for (Invocation i; (i = invokes.Where (x => x.due <= now && before.Contains (x)).MinBy (x => x.due)) != null; ) {
				if (i.rate < 0) {
					Cancel (x => x == i);
				} else {
					i.due += i.rate;
				}
				Call (i.target, i.method);
			}
			See ();
			Input.down = false;
			Input.key = null;
			if (pending >= 0) {
				Load ();
			}
		}

		static void Load(){
			scene = pending;
			pending = -1;
			objects.Clear ();
			Cancel (i => true);
			touching.Clear ();
			building = true;
			scenes [scene] ();
			building = false;
			foreach (GameObject o in objects.ToList ()) {
				Awaken (o);
			}
		}

		internal static void Wake(GameObject root){
			foreach (GameObject o in root.Tree ().ToList ()) {
				Awaken (o);
			}
		}

		static void Awaken(GameObject o){
			if (building || !o.activeInHierarchy) {
				return;
			}
			foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour> ().ToList ()) {
				if (!b.awake) {
					b.awake = true;
					Call (b, "Awake");
				}
			}
		}

		internal static void Cancel(Predicate<Invocation> which){
			invokes.RemoveAll (which);
		}

		internal static long Milliseconds(float seconds){
			return (long)Math.Round (seconds * 1000);
		}

		static void Send(GameObject o, string message, params object[] args){
			foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour> ().ToList ()) {
				Call (b, message, args);
			}
		}

		static void Call(MonoBehaviour b, string name, params object[] args){
			MethodInfo method;
			if (!methods.TryGetValue ((b.GetType (), name), out method)) {
				methods [(b.GetType (), name)] = method = b.GetType ().GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			method?.Invoke (b, args);
		}

		/// <summary>
		/// Pairs of active colliders whose layers meet and whose boxes overlap now, and did not in the
		/// frame before, each get OnTriggerEnter2D with the other's collider.
		/// </summary>
		static void Touch(){
			List<Collider2D> colliders = objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<Collider2D> ()).ToList ();
			HashSet<(Collider2D, Collider2D)> before = touching;
			touching = new HashSet<(Collider2D, Collider2D)> ();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider2D a = colliders [i], b = colliders [j];
					if (Physics2D.GetIgnoreLayerCollision (a.gameObject.layer, b.gameObject.layer) || !Overlap (a.transform, b.transform.position, b.transform.lossyScale)) {
						continue;
					}
					touching.Add ((a, b));
					if (!before.Contains ((a, b)) && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy) {
						Send (a.gameObject, "OnTriggerEnter2D", b);
						Send (b.gameObject, "OnTriggerEnter2D", a);
					}
				}
			}
		}

		static bool Overlap(Transform a, Vector3 position, Vector3 size){
			return Math.Abs (a.position.x - position.x) * 2 < a.lossyScale.x + size.x && Math.Abs (a.position.y - position.y) * 2 < a.lossyScale.y + size.y;
		}

		/// <summary>
		/// A renderer that was inside the main camera's view and has left it gets OnBecameInvisible.
		/// </summary>
		static void See(){
			Camera camera = Camera.main;
			Vector3 view = new Vector3 (camera.orthographicSize * 2 * Screen.width / Screen.height, camera.orthographicSize * 2, 0);
			foreach (GameObject o in objects.ToList ()) {
				foreach (MeshRenderer r in o.components.OfType<MeshRenderer> ()) {
					bool visible = o.activeInHierarchy && Overlap (o.transform, camera.transform.position, view);
					if (r.isVisible && !visible && o.activeInHierarchy) {
						Send (o, "OnBecameInvisible");
					}
					r.isVisible = visible;
				}
			}
		}
	}

	public enum KeyCode {
		Escape = 27
	}

	public struct Touch {
		public Vector2 position;
	}

	/// <summary>
	/// One pointer, set by the host through Engine: the mouse, or one touch on a handheld device.
	/// </summary>
	public static class Input {
		internal static bool held;
		internal static bool down;
		internal static KeyCode? key;

		public static Vector3 mousePosition { get; internal set; }

		public static int touchCount {
			get { return held && SystemInfo.deviceType == DeviceType.Handheld ? 1 : 0; }
		}

		public static bool GetMouseButton(int button){
			return held;
		}

		public static bool GetMouseButtonDown(int button){
			return down;
		}

		public static Touch GetTouch(int index){
			return new Touch { position = mousePosition };
		}

		public static bool GetKeyDown(KeyCode key){
			return Input.key == key;
		}
	}

	public static class Screen {
		public static int width { get; private set; }
		public static int height { get; private set; }

		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate){
			Screen.width = width;
			Screen.height = height;
		}
	}

	public enum DeviceType {
		Handheld, Desktop
	}

	public static class SystemInfo {
		public static DeviceType deviceType = DeviceType.Desktop;
	}

	/// <summary>
	/// Kept in memory; Save writes them to the file at path, read back at the next start.
	/// </summary>
	public static class PlayerPrefs {
		public static string path = "PlayerPrefs.txt";
		internal static Dictionary<string, int> ints;

		static Dictionary<string, int> Ints {
			get { return ints ??= File.Exists (path) ? File.ReadAllLines (path).Select (l => l.Split ('=')).ToDictionary (p => p [0], p => int.Parse (p [1])) : new Dictionary<string, int> (); }
		}

		public static int GetInt(string key, int defaultValue){
			return Ints.TryGetValue (key, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value){
			Ints [key] = value;
		}

		public static void Save(){
			File.WriteAllLines (path, Ints.Select (p => p.Key + "=" + p.Value));
		}
	}

	public static class Application {
		public static void Quit(){
			Engine.quit = true;
		}
	}

	/// <summary>
	/// The layer collision matrix; every pair of layers meets until the project settings say not.
	/// </summary>
	public static class Physics2D {
		static HashSet<(int, int)> ignored = new HashSet<(int, int)> ();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore){
			if (ignore) {
				ignored.Add (Pair (layer1, layer2));
			} else {
				ignored.Remove (Pair (layer1, layer2));
			}
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2){
			return ignored.Contains (Pair (layer1, layer2));
		}

		static (int, int) Pair(int layer1, int layer2){
			return (Math.Min (layer1, layer2), Math.Max (layer1, layer2));
		}
	}
}

namespace UnityEngine.SceneManagement {

	public static class SceneManager {
		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void LoadScene(int sceneBuildIndex){
			Engine.pending = sceneBuildIndex;
		}
	}
}
