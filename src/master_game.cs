/*
 * Coordinates one game scene: Awake measures the playfield, finds the player, pools and HUD texts,
 * then starts play. Pause, resume, restart and exit fan out to the player controller, bullet pool
 * and spawner, with two staff_fade overlays sequencing the transitions; restart and exit poll the
 * init fade until it is opaque before acting. Score, stage and playfield bounds are static so
 * other components update them directly.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class master_game : MonoBehaviour {
	public static manager_bullet bullet_manager;
	public static manager_spawner spawner_manager;
	public static Vector2 MapMaxSize;
	public static Vector2 MapMinSize;
	public static Vector2 MapMaxLowSize;
	public static Vector2 MapMinLowSize;

	public GameObject resumeButton;
	public Text CenterText;

	public static controller_player playerController;

	public staff_fade gameFade;
	public staff_fade initFade;

	public Transform particleTransform;

	ParticleSystem particleSys;

	static Text ScoreText;
	static Text HighscoreText;
	static Text StageText;

	static int score;
	static int stage;

	private static int previous_highscore;

	/// <summary>
	/// Setting SCORE refreshes the label and reveals the highscore label once the score beats the
	/// value loaded in playGame.
	/// </summary>
	public static int SCORE{
		get{ return score; }
		set{
			ScoreText.text = (score = value).ToString ();
			if (previous_highscore < score) {
				HighscoreText.enabled = true;
			}
		}
	}

	public static int STAGE{
		get{ return stage; }
		set{
			StageText.text = " STAGE " + (stage = value);
			// Every tenth stage raises the player's max HP by stage/10, e.g. stage 20 adds 2;
			// stage 0 at reset also passes this test and adds 0.
			if (stage%10 == 0) {
				controller_player.HPSlider.maxValue += stage / 10;
			}
		}
	}


	public void order_check_player_alive(){
		if (controller_player.HPSlider.value <= 0) {
			resumeButton.SetActive (false);
			CenterText.text = "Game Over";

			order_pause ();
		}
	}


	public void order_pause(){
		particleSys.playbackSpeed = 0;

		playerController.pause ();
		bullet_manager.pause_all_bullet ();
		spawner_manager.pause_spawn ();
		spawner_manager.pause_all_enemy ();

		// The highscore label doubles as the flag that a new record was set.
		if (HighscoreText.enabled) {
			PlayerPrefs.SetInt ("HighScore", score);
			PlayerPrefs.Save ();
		}

		gameFade.setClear (false);
	}

	public void order_resume(){
		gameFade.setClear (true);

		Invoke ("playGame", 1f);
	}

	public void order_restart(){
		initFade.setClear (false);

		playerController.reset ();
		// Enemies go first: each removal may drop a health kit, which the bullet reset then clears.
		spawner_manager.reset ();
		bullet_manager.reset ();

		HighscoreText.enabled = false;

		// Polls after 1 s, then every 0.2 s, until the init fade reports not clear, meaning fully
		// opaque.
		InvokeRepeating ("action_condition_reset", 1f, 0.2f);
	}

	void action_condition_reset(){
		if (!initFade.IsClear) {
			STAGE = SCORE = 0;

			CenterText.text = "PAUSED";
			resumeButton.SetActive (true);
			gameFade.immadiateClear (true);
			initFade.setClear (true);

			CancelInvoke ();

			playGame ();
		}
	}

	public void order_exit(){
		initFade.setClear (false);

		InvokeRepeating ("action_condition_scene_change", 1f, 0.2f);
	}

	void action_condition_scene_change(){
		if (!initFade.IsClear) {
			SceneManager.LoadScene (0);
		}
	}


	void playGame(){
		previous_highscore = PlayerPrefs.GetInt ("HighScore", 0);
		particleSys.playbackSpeed = 1;

		playerController.start ();
		bullet_manager.start_all_bullet ();
		spawner_manager.start_spawn ();
		spawner_manager.start_all_enemy ();
	}
		
	void Update(){
		// Escape pauses only while no delayed call of this component is pending, so not during
		// resume, restart or exit.
		if (!IsInvoking()) {
			if (Input.GetKeyDown (KeyCode.Escape)) {
				order_pause ();
			}
		}
	}

	void Awake(){
		playerController = GameObject.FindGameObjectWithTag("Player").GetComponent<controller_player>();
		MapMaxSize = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));
		MapMinSize = Camera.main.ScreenToWorldPoint(Vector2.zero);
		// The inner box spans 10% to 90% of the screen on both axes; the player and enemies clamp
		// to it.
		MapMaxLowSize = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height) * 0.9f);
		MapMinLowSize = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height) * 0.1f);

		ScoreText = transform.GetChild (3).GetComponent<Text> ();
		HighscoreText = transform.GetChild (4).GetComponent<Text> ();
		StageText = transform.GetChild (5).GetComponent<Text> ();

		bullet_manager = GetComponent<manager_bullet> ();
		spawner_manager = GetComponent<manager_spawner> ();
		particleSys = particleTransform.GetComponent<ParticleSystem> ();

		// Stretches the particle emitter to the screen width and places it at the top edge.
		particleTransform.localScale = new Vector3 (Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, 0, 0)).x, 1, 1);
		particleTransform.position = new Vector3 (0, Camera.main.ScreenToWorldPoint (new Vector3 (0, Screen.height, 0)).y, 0);

		initFade.setClear (true);
		STAGE = SCORE = 0;
		playGame ();
	}

}
