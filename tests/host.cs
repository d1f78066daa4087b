using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Starts the example host on saved preferences of the tests' own and drives it with its commands.
/// </summary>
static class host {

	public static string prefs = Path.Combine (Path.GetTempPath (), "shooter_test_prefs.txt");

	public static void begin(int best = 0, bool handheld = false, int width = 1080, int height = 1920){
		PlayerPrefs.path = prefs;
		File.WriteAllText (prefs, "HighScore=" + best);
		Random.InitState (1);
		host_program.start (width, height, handheld);
	}

	/// <summary>
	/// From the menu into the game, returning on the frame that loaded scene 1.
	/// </summary>
	public static void enter_game(int best = 0, bool handheld = false){
		begin (best, handheld);
		run ("wait 1", "click start");
		while (Engine.scene != 1) {
			Engine.Step ();
		}
	}

	public static string run(params string[] lines){
		StringWriter output = new StringWriter ();
		foreach (string line in lines) {
			host_program.command (line, output);
		}
		return output.ToString ();
	}

	public static element_bullet[] bullets(){
		return GameObject.FindGameObjectsWithTag ("Bullet").Select (b => b.GetComponent<element_bullet> ()).ToArray ();
	}

	public static element_enemy[] enemies(){
		return GameObject.FindGameObjectsWithTag ("Enemy").Select (e => e.GetComponent<element_enemy> ()).ToArray ();
	}

	public static element_enemy spawn(EnemyPattern pattern, float x, float y){
		master_game.spawner_manager.spawnEnemy (new Vector3 (x, y, 0), (int)pattern);
		return enemies ().Last (e => e.thisData.Pattern == pattern);
	}
}
