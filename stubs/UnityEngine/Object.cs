// Stand-in for Unity's UnityEngine, not the engine itself: objects, components and transforms,
// with only the members that the game scripts and the example host call.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {
		/// <summary>
		/// Clones a GameObject with its components and children into the current scene; the clone's
		/// scripts wake before this returns.
		/// </summary>
		public static Object Instantiate(Object original){
			GameObject copy = ((GameObject)original).Clone (null);
			Engine.Wake (copy);
			return copy;
		}

		/// <summary>
		/// Removes the objects and their timers at once, while Unity waits until after the current
		/// Update loop; passing a component throws here, while Unity destroys just that component.
		/// </summary>
		public static void Destroy(Object obj){
			foreach (GameObject o in ((GameObject)obj).Tree ().ToList ()) {
				Engine.objects.Remove (o);
				Engine.Cancel (i => i.target.gameObject == o);
			}
		}

		internal Component Copy(){
			return (Component)MemberwiseClone ();
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component> ();

		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }

		public GameObject(){
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Unity runs Awake inside AddComponent on an active object; here none runs until the
		/// engine next wakes the object.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T>(){
			return components.OfType<T> ().FirstOrDefault ();
		}

		public void SetActive(bool value){
			activeSelf = value;
			Engine.touching.RemoveWhere (p => !p.Item1.gameObject.activeInHierarchy || !p.Item2.gameObject.activeInHierarchy);
			Engine.Wake (this);
		}

		public static GameObject FindGameObjectWithTag(string tag){
			return FindGameObjectsWithTag (tag).FirstOrDefault ();
		}

		/// <summary>
		/// An undefined tag gives an empty array here, while Unity throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag){
			return Engine.objects.Where (o => o.tag == tag && o.activeInHierarchy).ToArray ();
		}

		internal IEnumerable<GameObject> Tree(){
			return transform.children.SelectMany (c => c.gameObject.Tree ()).Prepend (this);
		}

		internal GameObject Clone(Transform parent){
			GameObject copy = new GameObject ();
			copy.tag = tag;
			copy.layer = layer;
			copy.activeSelf = activeSelf;
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			copy.transform.localRotation = transform.localRotation;
			foreach (Component c in components.Where (c => !(c is Transform))) {
				Component k = c.Copy ();
				k.gameObject = copy;
				copy.components.Add (k);
			}
			foreach (Transform child in transform.children) {
				child.gameObject.Clone (copy.transform);
			}
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public string tag {
			get { return gameObject.tag; }
		}

		public T GetComponent<T>(){
			return gameObject.GetComponent<T> ();
		}
	}

	/// <summary>
	/// Positions add up through the parents; a parent's scale and rotation do not move its children.
	/// </summary>
	public class Transform : Component {
		internal List<Transform> children = new List<Transform> ();
		Transform parentTransform;

		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Quaternion localRotation;

		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
			}
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Vector3 lossyScale {
			get { return parent == null ? localScale : Vector3.Scale (parent.lossyScale, localScale); }
		}

		public Transform GetChild(int index){
			return children [index];
		}

		public void Translate(Vector3 translation){
			position += translation;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awake;

		public void Invoke(string methodName, float time){
			InvokeRepeating (methodName, time, -1);
		}

		/// <summary>
		/// Timers run on whole milliseconds of engine time, and go on while the object is inactive.
		/// </summary>
		public void InvokeRepeating(string methodName, float time, float repeatRate){
			Engine.invokes.Add (new Engine.Invocation { target = this, method = methodName, due = Engine.now + Engine.Milliseconds (time), rate = Engine.Milliseconds (repeatRate) });
		}

		public void CancelInvoke(){
			Engine.Cancel (i => i.target == this);
		}

		public bool IsInvoking(){
			return Engine.invokes.Exists (i => i.target == this);
		}
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5;

		/// <summary>
		/// With no object tagged MainCamera this throws, while Unity returns null.
		/// </summary>
		public static Camera main {
			get { return GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Camera> (); }
		}

		/// <summary>
		/// Orthographic: the screen's height spans twice orthographicSize world units.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position){
			float unit = orthographicSize * 2 / Screen.height;
			return transform.position + new Vector3 ((position.x - Screen.width / 2f) * unit, (position.y - Screen.height / 2f) * unit, position.z);
		}
	}

	public class Material : Object {
	}

	public class MeshRenderer : Component {
		public Material material;
		public bool isVisible { get; internal set; }
	}

	/// <summary>
	/// A unit box scaled by its object, always a trigger.
	/// </summary>
	public class Collider2D : Behaviour {
	}

	public class CanvasGroup : Behaviour {
		public float alpha = 1;
	}

	public class ParticleSystem : Component {
		public float playbackSpeed = 1;
	}
}
