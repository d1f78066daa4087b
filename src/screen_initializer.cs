/*
 * Sets the canvas scale by dividing the screen size by shared factors until both sides are at most
 * 500, e.g. 1920×1080 to 480×270 gives scale 4, then destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class screen_initializer : MonoBehaviour {

	public CanvasScaler scaler;

	void Awake () {
		Screen.SetResolution (Screen.width, Screen.height, SystemInfo.deviceType != DeviceType.Desktop, 60);
		Vector2 v2 = new Vector2 (Screen.width, Screen.height);

		while (v2.x > 500 || v2.y > 500) {
			int n = 2;
			for (; (v2.x % n != 0 || v2.y % n != 0) && n <= v2.x && n <= v2.y; n++);

			if (n > v2.x || n > v2.y) {
				break;
			}

			v2 = v2 / n;
		}

		scaler.scaleFactor = Screen.width / v2.x;

		Destroy (gameObject);
	}

}
