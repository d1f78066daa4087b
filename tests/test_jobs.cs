/*
 * Drives the game through the test host as a player would. Each test opens a fresh session with
 * host.begin or host.enter_game, then feeds timed commands (waits, clicks, presses, keys) through
 * host.run and checks scene numbers, fade alpha, texts, live bullets and enemies, and positions.
 * host.run returns the text the commands printed, which some tests search for a scene load or a
 * quit. Waits add up within a test, so each check counts from all earlier waits. Some tests call
 * Engine.Step directly to count frames or to use a longer frame time.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// One short test a job, as the player would go through it.
/// </summary>
public class test_jobs {

	[Fact]
	public void menu_fades_in_showing_the_best_score(){
		// The argument is the stored best score; the menu fade is still fully black at 0.4 s and
		// clear by 1.6 s in total, with that score shown.
		host.begin (120);
		host.run ("wait 0.4");
		Assert.Equal (1f, host_program.alpha (host_scenes.menu.fadeBlack));

		host.run ("wait 1.2");
		Assert.Equal (0f, host_program.alpha (host_scenes.menu.fadeBlack));
		Assert.Equal ("120", host_scenes.menu.highscoreText.text);
	}

	[Fact]
	public void start_fades_to_black_then_loads_the_game_once(){
		host.begin ();
		// This start click lands 0.2 s into the menu fade-in and must be ignored: after 2 s in
		// total scene 0 is still loaded and the fade is clear.
		host.run ("wait 0.2", "click start", "wait 1.8");
		Assert.Equal (0, Engine.scene);
		Assert.True (host_scenes.menu.fadeBlack.IsClear);

		// A second click 0.5 s into the fade-out must not restart it; alpha near 0.5 means it
		// lasts about a second, and the output must name scene 1 exactly once.
		string output = host.run ("click start", "wait 0.5", "click start");
		Assert.Equal (0, Engine.scene);
		Assert.InRange (host_program.alpha (host_scenes.menu.fadeBlack), 0.4f, 0.6f);
		output += host.run ("wait 1");
		Assert.Single (Regex.Matches (output, "scene 1"));
	}

	[Fact]
	public void skip_ends_a_fade_either_way(){
		host.begin ();
		// Skip at 0.7 s ends the fade-in clear; skip 0.1 s into the fade-out jumps to full black,
		// and the scene switch follows within 0.2 s.
		host.run ("wait 0.7", "click skip");
		Assert.Equal (0f, host_program.alpha (host_scenes.menu.fadeBlack));

		host.run ("click start", "wait 0.1", "click skip");
		Assert.Equal (1f, host_program.alpha (host_scenes.menu.fadeBlack));
		host.run ("wait 0.2");
		Assert.Equal (1, Engine.scene);
	}

	[Fact]
	public void escape_closes_help_then_quits_and_exit_quits(){
		host.begin ();
		// The first Escape prints nothing and only closes the help panel; the second, with no
		// panel open, prints quit.
		host.run ("wait 2", "click help");
		Assert.True (host_scenes.menu.HelpPanel.activeSelf);
		Assert.Equal ("", host.run ("key Escape"));
		Assert.False (host_scenes.menu.HelpPanel.activeSelf);
		Assert.Equal ("quit", host.run ("key Escape").Trim ());

		host.begin ();
		// The exit click is checked through the return value of command, which must be false;
		// TextWriter.Null discards its output.
		Assert.False (host_program.command ("click exit", TextWriter.Null));
	}

	[Fact]
	public void a_held_pointer_steers_and_fires(){
		// The same steps run once for each pointer mode passed to enter_game.
		foreach (bool handheld in new[] { false, true }) {
			host.enter_game (0, handheld);
			host.run ("wait 0.5");
			Assert.Empty (host.bullets ());

			// Holding at 540,700 for 0.35 s lifts the ship above -3.5 and fires one straight
			// bullet at its x and one guided bullet 0.3 to each side.
			host.run ("press 540 700", "wait 0.35");
			Vector3 ship = master_game.playerController.transform.position;
			Assert.True (ship.y > -3.5f);
			Assert.Contains (host.bullets (), b => b.thisData.Pattern == BulletPattern.Straight && b.transform.position.x == ship.x);
			Assert.Contains (host.bullets (), b => b.thisData.Pattern == BulletPattern.Guided && b.transform.position.x == ship.x - 0.3f);
			Assert.Contains (host.bullets (), b => b.thisData.Pattern == BulletPattern.Guided && b.transform.position.x == ship.x + 0.3f);

			// Holding the 0,1920 corner for 2 s drives the ship to MapMinLowSize x and
			// MapMaxLowSize y, within 0.06; a second after release no bullets remain.
			host.run ("press 0 1920", "wait 2", "release", "wait 1");
			ship = master_game.playerController.transform.position;
			Assert.InRange (ship.x - master_game.MapMinLowSize.x, 0, 0.06f);
			Assert.InRange (master_game.MapMaxLowSize.y - ship.y, 0, 0.06f);
			Assert.Empty (host.bullets ());
		}
	}

	[Fact]
	public void waves_come_every_six_seconds_after_three(){
		host.enter_game ();
		int frames = 0, spawned = 0;
		// Steps one frame at a time until STAGE changes, adding to frames across calls. spawned
		// ends as the rise in EnemyLiveCount over the last step, the one where the stage changed.
		// A live value of 0 or more is written before every step, so the spawner always sees that
		// count.
		void wave(int live = -1){
			int stage = master_game.STAGE;
			while (master_game.STAGE == stage) {
				if (live >= 0) {
					manager_spawner.EnemyLiveCount = live;
				}
				spawned = -manager_spawner.EnemyLiveCount;
				Engine.Step ();
				frames++;
			}
			spawned += manager_spawner.EnemyLiveCount;
		}
		for (int stage = 1; stage <= 2; stage++) {
			wave ();
			// With 0.01 s steps, stage 1 arrives near frame 300 (3 s) and stage 2 near 900 (3 s +
			// 6 s), within one frame.
			Assert.InRange (frames, 600 * stage - 301, 600 * stage - 299);
			Assert.Equal (" STAGE " + stage, host_program.text (host_scenes.game, 5).text);
			// Stage n brings n enemies.
			Assert.Equal (stage, spawned);
		}

		// At stage 20 the next wave adds 15; with EnemyLiveCount held at 58, only 2 are added.
		master_game.STAGE = 20;
		wave ();
		Assert.Equal (15, spawned);
		wave (58);
		Assert.Equal (2, spawned);
	}

	[Fact]
	public void enemies_move_as_their_patterns_say(){
		host.enter_game ();
		// Spawning is paused, so only the enemies placed by hand move.
		master_game.spawner_manager.pause_spawn ();

		// A Rush from (0,3) is at y 2 and 0.5 off centre after 0.5 s.
		element_enemy rush = host.spawn (EnemyPattern.Rush, 0, 3);
		host.run ("wait 0.5");
		Assert.Equal (2f, rush.transform.position.y, 0.05f);
		Assert.Equal (0.5f, System.Math.Abs (rush.transform.position.x), 0.05f);
		rush.disable ();

		// Over 1000 frames the Shield must reach the map bottom within 0.05, end more than 1 above
		// that low point, and turn its first child.
		element_enemy shield = host.spawn (EnemyPattern.Shield, 1.5f, 3);
		float lowest = 3;
		for (int i = 0; i < 1000; i++) {
			Engine.Step ();
			lowest = System.Math.Min (lowest, shield.transform.position.y);
		}
		Assert.InRange (lowest, master_game.MapMinLowSize.y - 0.05f, master_game.MapMinLowSize.y);
		Assert.True (shield.transform.position.y > lowest + 1);
		Assert.NotEqual (0f, shield.transform.GetChild (0).localRotation.eulerAngles.z);
		shield.disable ();

		element_enemy heal = host.spawn (EnemyPattern.Heal, 0, 3);
		// A Heal enemy at 1 HP is back to 5 within 4.1 s.
		heal.HP = 1;
		host.run ("wait 4.1");
		Assert.Equal (5, heal.HP);
		heal.disable ();

		foreach (EnemyPattern pattern in new[] { EnemyPattern.RunAndGun, EnemyPattern.OneBursts }) {
			element_enemy shooter = host.spawn (pattern, 0, 3);
			// One maximum firing interval plus 1.1 s gives each shooter time to fire its own
			// customBullet.
			host.run ("wait " + (shooter.thisData.frequency.max + 1.1f));
			Assert.Contains (host.bullets (), b => b.thisData.Equals (shooter.thisData.customBullet));
			shooter.disable ();
		}

		element_enemy target = host.spawn (EnemyPattern.Shield, 2, 3);
		// A guided player bullet from (-2,0) turns toward the Shield at x 2; once the target is
		// gone it keeps its x and only climbs.
		master_game.bullet_manager.requestBullet (new Vector3 (-2, 0, 0), master_game.playerController.custom_bullet [1]);
		element_bullet guided = host.bullets ().Single (b => b.thisData.Pattern == BulletPattern.Guided);
		host.run ("wait 0.1");
		Assert.True (guided.transform.position.x > -1.8f);
		target.disable ();
		Vector3 at = guided.transform.position;
		host.run ("wait 0.1");
		Assert.Equal (at.x, guided.transform.position.x);
		Assert.True (guided.transform.position.y > at.y);

		guided.disable ();
		// A slow device runs the same 0.01 s timer steps in fewer frames, at the same speed.
		rush = host.spawn (EnemyPattern.Rush, 0, 3);
		BulletData shot = master_game.playerController.custom_bullet [0];
		master_game.bullet_manager.requestBullet (new Vector3 (-2, -4, 0), shot);
		element_bullet straight = host.bullets ().Single (b => b.thisData.Equals (shot));
		// Ten 0.05 s frames make 0.5 s: the Rush reaches y 2 as at the normal rate, and the
		// straight bullet climbs from -4 to about 1.1.
		for (int i = 0; i < 10; i++) {
			Engine.Step (0.05f);
		}
		Assert.Equal (2f, rush.transform.position.y, 0.05f);
		Assert.Equal (1.1f, straight.transform.position.y, 0.05f);
	}

	[Fact]
	public void bullets_and_rams_change_hp_and_kills_score(){
		host.enter_game ();
		master_game.spawner_manager.pause_spawn ();
		element_enemy shield = host.spawn (EnemyPattern.Shield, 0, 3);
		// Holding at 540,0 fires at the Shield: after 1 s its HP is between 1 and 19, and after 4
		// s it is gone and the score is 30.
		host.run ("press 540 0", "wait 1");
		Assert.InRange (shield.HP, 1, 19);
		host.run ("wait 3", "release");
		Assert.False (shield.gameObject.activeSelf);
		Assert.Equal (30, master_game.SCORE);

		// A Rush placed at y -4.5 is gone a second later without adding score.
		host.spawn (EnemyPattern.Rush, 2, -4.5f);
		host.run ("wait 1");
		Assert.Equal (0, manager_spawner.EnemyLiveCount);
		Assert.Equal (30, master_game.SCORE);

		Vector3 ship = master_game.playerController.transform.position;
		// An enemy bullet and a Rush placed on the ship take HP from 50 to 35 together, and the
		// Rush is removed.
		master_game.bullet_manager.requestBullet (ship, master_game.spawner_manager.CustomEnemyData [0].customBullet);
		host.spawn (EnemyPattern.Rush, ship.x, ship.y);
		host.run ("wait 0.01");
		Assert.Equal (35f, controller_player.HPSlider.value);
		Assert.Equal (0, manager_spawner.EnemyLiveCount);

		for (int i = 0; i < 2; i++) {
			// Two health kits bring HP back to 50.
			master_game.bullet_manager.requestBullet (ship, master_game.bullet_manager.health_kit);
			host.run ("wait 0.01");
		}
		Assert.Equal (50f, controller_player.HPSlider.value);
	}

	[Fact]
	public void every_tenth_stage_raises_max_hp(){
		host.enter_game ();
		// From STAGE 19, the wave at 3 s reaches stage 20 and max HP becomes 52.
		master_game.STAGE = 19;
		host.run ("wait 3.1");
		Assert.Equal (52f, controller_player.HPSlider.maxValue);
	}

	[Fact]
	public void pause_freezes_everything_until_resumed(){
		string state(){
			// Joins STAGE with the x,y of every bullet, every enemy and the ship, so any movement
			// or stage change alters the string.
			return master_game.STAGE + string.Concat (host.bullets ().Select (b => b.gameObject).Concat (host.enemies ().Select (e => e.gameObject)).Append (master_game.playerController.gameObject).Select (o => " " + o.transform.position.x + "," + o.transform.position.y));
		}
		host.enter_game ();
		host.spawn (EnemyPattern.Shield, 1.5f, 3);
		host.run ("press 540 1700", "wait 1");
		// Escape and the pause button are checked in turn; after resume, play stays frozen for 0.9
		// s and has moved by 1.1 s.
		foreach (string pause in new[] { "key Escape", "click pause" }) {
			host.run (pause);
			string frozen = state ();
			host.run ("wait 7");
			Assert.Equal (frozen, state ());
			Assert.Equal (1f, host_program.alpha (host_scenes.game.gameFade));
			Assert.Equal (0f, host_scenes.game.particleTransform.GetComponent<ParticleSystem> ().playbackSpeed);

			host.run ("click resume", "wait 0.9");
			Assert.Equal (frozen, state ());
			host.run ("wait 0.2");
			Assert.NotEqual (frozen, state ());
		}
	}

	[Fact]
	public void hp_at_zero_is_game_over(){
		host.enter_game ();
		// 50 damage from full HP ends the game: Game Over text, no resume button, particles
		// stopped.
		controller_player.HPSlider.receiveDamage (50);
		Assert.Equal ("Game Over", host_scenes.game.CenterText.text);
		Assert.False (host_scenes.game.resumeButton.activeSelf);
		Assert.Equal (0f, host_scenes.game.particleTransform.GetComponent<ParticleSystem> ().playbackSpeed);
	}

	[Fact]
	public void restart_starts_over(){
		host.enter_game ();
		// After 16 s enemies and bullets are present, and 5 damage is taken so that the HP reset
		// can be seen.
		host.run ("wait 16", "click pause");
		Assert.NotEmpty (host.enemies ());
		Assert.NotEmpty (host.bullets ());
		controller_player.HPSlider.receiveDamage (5);

		host.run ("click restart", "wait 0.5");
		Assert.Empty (host.enemies ());
		Assert.Empty (host.bullets ());
		host.run ("wait 1");
		// After restart the status line from show reports stage 0, score 0, full HP and the paused
		// wait.
		Assert.Contains ("STAGE 0 | score 0 | HP 50/50 | high score off | center PAUSED | pause 0.00", host.run ("show"));
	}

	[Fact]
	public void exit_fades_out_to_the_menu(){
		host.enter_game ();
		// Exit from pause keeps scene 1 for 0.5 s, and the menu, scene 0, is loaded by 1.5 s.
		host.run ("click pause", "click exit", "wait 0.5");
		Assert.Equal (1, Engine.scene);
		host.run ("wait 1");
		Assert.Equal (0, Engine.scene);
	}

	[Fact]
	public void a_beaten_high_score_is_saved_and_shown_later(){
		// The stored best is 100: a score of 30 leaves text 4 off and the prefs file unchanged,
		// while 130 turns it on and, after Escape and a fresh start, the menu shows 130.
		host.enter_game (100);
		master_game.SCORE = 30;
		host.run ("click pause");
		Assert.False (host_program.text (host_scenes.game, 4).enabled);
		Assert.Equal ("HighScore=100", File.ReadAllText (host.prefs).Trim ());

		host.run ("click resume", "wait 1");
		master_game.SCORE = 130;
		Assert.True (host_program.text (host_scenes.game, 4).enabled);
		host.run ("key Escape");
		host_program.start (1080, 1920, false);
		host.run ("wait 1");
		Assert.Equal ("130", host_scenes.menu.highscoreText.text);
	}
}
