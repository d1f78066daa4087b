/*
 * Checks the lower-level rules the job tests rest on: reuse and limits of the bullet and enemy
 * pools, layer choice from a mask, canvas scaling, a repeated ship start and Escape during the
 * resume wait, each from a fresh host session.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on.
/// </summary>
public class test_rules {

	[Fact]
	public void the_bullet_pool_reuses_a_free_bullet_and_stops_at_1000(){
		host.enter_game ();
		BulletData data = master_game.playerController.custom_bullet [0];
		master_game.bullet_manager.requestBullet (Vector3.zero, data);
		element_bullet first = host.bullets ().Single ();
		first.disable ();
		// A disabled bullet is handed out again rather than a new one.
		master_game.bullet_manager.requestBullet (Vector3.zero, data);
		Assert.Same (first, host.bullets ().Single ());

		// 1100 more requests leave exactly 1000 live bullets.
		for (int i = 0; i < 1100; i++) {
			master_game.bullet_manager.requestBullet (Vector3.zero, data);
		}
		Assert.Equal (1000, host.bullets ().Length);
	}

	[Fact]
	public void the_enemy_pool_grows_past_its_first_100(){
		host.enter_game ();
		// Each of 120 requests must succeed, past the first 100.
		for (int i = 0; i < 120; i++) {
			Assert.True (master_game.spawner_manager.spawnEnemy (new Vector3 (0, 3, 0), (int)EnemyPattern.Shield));
		}
		Assert.Equal (120, host.enemies ().Length);
	}

	[Fact]
	public void a_bullet_takes_the_highest_layer_of_its_mask(){
		host.enter_game ();
		BulletData data = master_game.playerController.custom_bullet [0];
		// A mask with bits 8 and 10 set gives layer 10.
		data.layer = (1 << 8) | (1 << 10);
		master_game.bullet_manager.requestBullet (Vector3.zero, data);
		Assert.Equal (10, host.bullets ().Single ().gameObject.layer);
	}

	[Fact]
	public void the_canvas_scale_divides_out_common_factors(){
		host.begin (0, false, 1920, 1080);
		Assert.Equal (4f, host_scenes.scaler.scaleFactor);
		// A 1081 by 1920 screen shares no factor, giving scale 1.
		host.begin (0, false, 1081, 1920);
		Assert.Equal (1f, host_scenes.scaler.scaleFactor);
	}

	[Fact]
	public void a_second_start_does_not_double_the_ship_timers(){
		host.enter_game ();
		// After a second start the ship still climbs 0.5 in 0.1 s, to three places, as with one
		// start.
		master_game.playerController.start ();
		host.run ("press 540 1500", "wait 0.2");
		float y = master_game.playerController.transform.position.y;
		host.run ("wait 0.1");
		Assert.Equal (0.5f, master_game.playerController.transform.position.y - y, 3);
	}

	[Fact]
	public void escape_is_ignored_while_play_waits_to_resume(){
		host.enter_game ();
		// Escape during the wait after resume is ignored, so the fade clears and particles run at
		// speed 1.
		host.run ("click pause", "wait 1", "click resume", "wait 0.5", "key Escape", "wait 1");
		Assert.Equal (0f, host_program.alpha (host_scenes.game.gameFade));
		Assert.Equal (1f, host_scenes.game.particleTransform.GetComponent<ParticleSystem> ().playbackSpeed);
	}
}
