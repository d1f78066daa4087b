/*
 * Title screen: Awake lays the particle emitter across the top and after 0.5 s fades out the black
 * overlay and shows the stored highscore; starting fades to black and loads scene 1 once the
 * overlay is opaque.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class master_main : MonoBehaviour {

	public Transform particleTransform;

	public staff_fade fadeBlack;

	public Text highscoreText;

	public GameObject HelpPanel;

	public void order_skip_fade(){
		fadeBlack.immadiateClear (!fadeBlack.IsClear);
	}

	public void order_game_start(){
		// Ignored while any Invoke is pending, including the initial 0.5 s wait, so start can't
		// run twice.
		if (IsInvoking())
			return;

		fadeBlack.setClear (false);
		InvokeRepeating ("action_watch_fade", 0f, 0.1f);
	}

	void action_watch_fade(){
		if (!fadeBlack.IsClear) {
			CancelInvoke ();
			SceneManager.LoadScene (1);
		}
	}

	public void order_game_exit(){
		Application.Quit ();
	}

	void Update(){
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (HelpPanel.activeSelf) {
				HelpPanel.SetActive (false);
			} else {
				order_game_exit ();
			}
		}
	}

	void Awake(){
		particleTransform.localScale = new Vector3 (Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, 0, 0)).x, 1, 1);
		particleTransform.position = new Vector3 (0, Camera.main.ScreenToWorldPoint (new Vector3 (0, Screen.height, 0)).y, 0);

		Invoke ("action_init", 0.5f);
	}

	void action_init(){
		fadeBlack.setClear (true);
		highscoreText.text = PlayerPrefs.GetInt ("HighScore", 0).ToString ();
	}

}
