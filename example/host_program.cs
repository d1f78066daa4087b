using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stands in for the Unity player: starts the engine stand-in on the two scenes, steps it and reads one
/// command a line for the mouse, keys and buttons, printing what the screen would show.
/// </summary>
public static class host_program {

	/// <summary>
	/// Compared with Engine.scene after every frame, so a load is printed once, on the frame it
	/// happens.
	/// </summary>
	static int scene;

	public static void Main(string[] args){
		// Portrait 1080 by 1920 unless "--screen 720x1280" is given, which is split at the x into
		// width and height.
		int width = 1080, height = 1920;
		int at = Array.IndexOf (args, "--screen");
		if (at >= 0) {
			string[] size = args [at + 1].Split ('x');
			width = int.Parse (size [0]);
			height = int.Parse (size [1]);
		}
		// With "--handheld", Input also reports the held pointer as one touch.
		start (width, height, args.Contains ("--handheld"));
		Console.WriteLine ("scene " + scene);

		string line;
		while ((line = Console.ReadLine ()) != null && command (line, Console.Out));
	}

	public static void start(int width, int height, bool handheld){
		Screen.SetResolution (width, height, handheld, 60);
		SystemInfo.deviceType = handheld ? DeviceType.Handheld : DeviceType.Desktop;
		Engine.scenes = new List<Action> { host_scenes.build_menu, host_scenes.build_game };
		Engine.Start ();
		scene = Engine.scene;
	}

	/// <summary>
	/// Runs one command; false once the game has quit.
	/// </summary>
	public static bool command(string line, TextWriter output){
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.FirstOrDefault ()) {
		case "wait":
			// Each frame is 0.01 s, so "wait 1.5" runs 150 frames; the loop stops early once the
			// game has quit.
			for (int i = (int)Math.Round (number (words [1]) * 100); i > 0 && !Engine.quit; i--) {
				frame (output);
			}
			break;
		case "press":
			// Screen pixels; the pointer stays held until "release", and only the first frame
			// after a new press sees it as just pressed.
			Engine.Press (new Vector3 (number (words [1]), number (words [2]), 0));
			break;
		case "release":
			Engine.Release ();
			break;
		case "key":
			// A key lasts only until the end of the next frame, so a frame runs here for Update to
			// see it.
			Engine.Key (Enum.Parse<KeyCode> (words [1]));
			frame (output);
			break;
		case "click":
			// The table is rebuilt on each scene load, so only the current scene's buttons are
			// found; a button inside a hidden panel is refused. The action runs at once, between
			// frames.
			if (host_scenes.buttons.TryGetValue (words [1], out var button) && button.button.activeInHierarchy) {
				button.click ();
			} else {
				output.WriteLine ("no " + words [1] + " button on the screen");
			}
			break;
		case "show":
			output.WriteLine (show ());
			break;
		// A blank line splits into no words.
		case null:
			break;
		default:
			output.WriteLine ("commands: wait SECONDS, press X Y, release, key Escape, click NAME, show");
			break;
		}
		if (Engine.quit) {
			output.WriteLine ("quit");
		}
		return !Engine.quit;
	}

	static float number(string word){
		// Invariant culture, so "0.5" parses the same under any locale.
		return float.Parse (word, CultureInfo.InvariantCulture);
	}

	static void frame(TextWriter output){
		Engine.Step ();
		if (Engine.scene != scene) {
			output.WriteLine ("scene " + (scene = Engine.scene));
		}
	}

	static string show(){
		string shown = "scene " + scene + " | scale " + host_scenes.scaler.scaleFactor;
		if (scene == 0) {
			master_main menu = host_scenes.menu;
			return shown + " | best " + menu.highscoreText.text + " | fade " + alpha (menu.fadeBlack).ToString ("0.00") + " | help " + (menu.HelpPanel.activeSelf ? "on" : "off");
		}
		master_game game = host_scenes.game;
		Vector3 ship = master_game.playerController.transform.position;
		GameObject[] enemies = GameObject.FindGameObjectsWithTag ("Enemy");
		return string.Join (" | ", shown,
			text (game, 5).text.Trim (),
			"score " + text (game, 3).text,
			"HP " + controller_player.HPSlider.value + "/" + controller_player.HPSlider.maxValue,
			"high score " + (text (game, 4).enabled ? "on" : "off"),
			"center " + game.CenterText.text,
			"pause " + alpha (game.gameFade).ToString ("0.00"),
			"resume " + (game.resumeButton.activeInHierarchy ? "on" : "off"),
			"ship " + ship.x.ToString ("0.00") + "," + ship.y.ToString ("0.00"),
			string.Join (" ", Enum.GetValues<EnemyPattern> ().Select (p => p + " " + enemies.Count (e => e.GetComponent<element_enemy> ().thisData.Pattern == p))),
			"bullets " + GameObject.FindGameObjectsWithTag ("Bullet").Length);
	}

	/// <summary>
	/// Child indexes follow the order build_game adds them: 3 is the score, 4 the high score label,
	/// 5 the stage.
	/// </summary>
	public static Text text(master_game game, int child){
		return game.transform.GetChild (child).GetComponent<Text> ();
	}

	public static float alpha(staff_fade fade){
		return fade.FadeTarget.GetComponent<CanvasGroup> ().alpha;
	}
}
