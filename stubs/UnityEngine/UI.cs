// Stand-in for Unity's UnityEngine.UI and UnityEngine.Events, not the engine itself, with only the
// members that the game scripts and the example host call.
using System;

namespace UnityEngine.Events {

	public class UnityEvent<T0> {
		Action<T0> calls;

		public void AddListener(Action<T0> call){
			calls += call;
		}

		public void Invoke(T0 arg0){
			calls?.Invoke (arg0);
		}
	}
}

namespace UnityEngine.UI {

	public class Text : MonoBehaviour {
		public string text = "";
	}

	public class CanvasScaler : Behaviour {
		public float scaleFactor = 1;
	}

	/// <summary>
	/// value stays within 0..maxValue, and onValueChanged is raised whenever it changes.
	/// </summary>
	public class Slider : MonoBehaviour {
		public Events.UnityEvent<float> onValueChanged = new Events.UnityEvent<float> ();
		float current;
		float maximum = 1;

		public float value {
			get { return current; }
			set {
				value = Mathf.Clamp (value, 0, maximum);
				if (value != current) {
					current = value;
					onValueChanged.Invoke (value);
				}
			}
		}

		public float maxValue {
			get { return maximum; }
			set {
				maximum = value;
				this.value = current;
			}
		}
	}
}
