using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stands in for the editor's two scenes: builds their objects, tags, child order, inspector values and
/// button and slider wiring, in the order their Awakes need.
/// </summary>
public static class host_scenes {

	/// <summary>
	/// The enemy layer goes on the enemy's body child, not on its root; bullet layers become masks
	/// in bullet.
	/// </summary>
	public const int PLAYER = 8;
	public const int ENEMY = 9;
	public const int PLAYER_BULLET = 10;
	public const int ENEMY_BULLET = 11;

	public static Dictionary<string, (GameObject button, Action click)> buttons;
	public static CanvasScaler scaler;
	public static master_main menu;
	public static master_game game;

	public static void build_menu(){
		Transform ui = canvas ();

		menu = make (null).AddComponent<master_main> ();
		menu.particleTransform = make (null).AddComponent<ParticleSystem> ().transform;
		menu.fadeBlack = fade (ui, 1);
		menu.highscoreText = make (ui).AddComponent<Text> ();
		menu.HelpPanel = make (ui);
		// The help panel starts hidden; the "help" click shows it.
		menu.HelpPanel.SetActive (false);

		button ("start", ui, menu.order_game_start);
		button ("help", ui, () => menu.HelpPanel.SetActive (true));
		button ("skip", ui, menu.order_skip_fade);
		button ("exit", ui, menu.order_game_exit);
	}

	public static void build_game(){
		// The project's layer collision matrix: player bullets meet enemies, enemy bullets and health
		// kits meet the player, and the player and enemies meet.
		for (int i = PLAYER; i <= ENEMY_BULLET; i++) {
			// j starts at i, so each unordered pair is set once, including same-layer pairs:
			// (8,9), (8,11) and (9,10) meet, while (8,8), (8,10), (10,11) and the rest are
			// ignored.
			for (int j = i; j <= ENEMY_BULLET; j++) {
				Physics2D.IgnoreLayerCollision (i, j, !((i == PLAYER && (j == ENEMY || j == ENEMY_BULLET)) || (i == ENEMY && j == PLAYER_BULLET)));
			}
		}

		Transform ui = canvas ();

		// Made before the ship and the game root, so its Awake runs ahead of theirs when objects
		// wake in creation order; it is moved under the game root further down.
		GameObject slider = make (ui, "PlayerSlider");
		staff_game_hpslider hp = slider.AddComponent<staff_game_hpslider> ();

		GameObject ship = make (null, "Player");
		ship.layer = PLAYER;
		// A collider is a unit box scaled by its object, so the ship's hit box is 0.5 by 0.5 world
		// units.
		ship.transform.localScale = new Vector3 (0.5f, 0.5f, 1);
		ship.AddComponent<Collider2D> ();
		controller_player player = ship.AddComponent<controller_player> ();
		player.MoveSpeed = 0.05f;
		player.DistOffset = 0.06f;
		player.MoveOffset = new Vector3 (0, 0.5f, 0);
		// Offsets are local to the ship, so these points move with it.
		player.Shoot_Pos = point (ship.transform, 0, 0.4f);
		player.Launch_Pos = new Transform[] { point (ship.transform, -0.3f, 0.2f), point (ship.transform, 0.3f, 0.2f) };
		player.custom_bullet = new BulletData[] {
			bullet (BulletPattern.Straight, 1, 10, 0.1f, PLAYER_BULLET),
			bullet (BulletPattern.Guided, 1, 8, 0.1f, PLAYER_BULLET)
		};

		staff_fade gameFade = fade (ui, 0);
		// gameFade starts clear with its panel hidden, while initFade starts opaque.
		staff_fade initFade = fade (ui, 1);

		GameObject root = make (ui);
		game = root.AddComponent<master_game> ();
		manager_bullet bullets = root.AddComponent<manager_bullet> ();
		manager_spawner spawner = root.AddComponent<manager_spawner> ();

		// Children 0 to 5: particles, pause button, HP bar, score, high score label and stage.
		game.particleTransform = make (root.transform).AddComponent<ParticleSystem> ().transform;
		button ("pause", root.transform, game.order_pause);
		// Reparenting here makes the slider child 2 of the root, between the pause button and the
		// score text.
		slider.transform.parent = root.transform;
		make (root.transform).AddComponent<Text> ();
		make (root.transform).AddComponent<Text> ().enabled = false;
		make (root.transform).AddComponent<Text> ();

		game.gameFade = gameFade;
		game.initFade = initFade;
		Transform panel = gameFade.FadeTarget.transform;
		game.CenterText = make (panel).AddComponent<Text> ();
		game.CenterText.text = "PAUSED";
		game.resumeButton = button ("resume", panel, game.order_resume);
		button ("restart", panel, game.order_restart);
		button ("exit", panel, game.order_exit);
		// Every change to the player's HP value asks the game whether the player is still alive.
		hp.onValueChanged.AddListener (value => game.order_check_player_alive ());

		GameObject shot = make (null, "Bullet");
		shot.AddComponent<element_bullet> ();
		shot.AddComponent<MeshRenderer> ();
		shot.AddComponent<Collider2D> ();
		// Prefab takes the object and its children out of the scene, so it neither updates nor is
		// found by tag until it is cloned.
		bullets.obj_bullet = Engine.Prefab (shot);
		// On the enemy bullet layer, so by the matrix above the kit meets only the player.
		bullets.health_kit = bullet (BulletPattern.Straight, -10, -2, 0.3f, ENEMY_BULLET);

		GameObject enemy = make (null, "Enemy");
		enemy.AddComponent<element_enemy> ();
		// The body child carries the enemy layer, the collider and the renderer, so hits and
		// visibility are judged on it; the root holds the script and the Enemy tag.
		GameObject model = make (enemy.transform, "EnemyBody");
		model.layer = ENEMY;
		model.AddComponent<MeshRenderer> ();
		model.AddComponent<Collider2D> ();
		model.AddComponent<stuff_hpslider_dector> ();
		make (enemy.transform).AddComponent<staff_game_hpslider> ();
		spawner.obj_enemy = Engine.Prefab (enemy);
		spawner.CustomEnemyData = new EnemyData[] {
			foe (EnemyPattern.RunAndGun, 5, 10, 1, 1, 2, bullet (BulletPattern.Straight, 5, -5, 0.15f, ENEMY_BULLET)),
			foe (EnemyPattern.Rush, 3, 15, 2, 0, 0, new BulletData ()),
			foe (EnemyPattern.OneBursts, 4, 20, 5, 0.5f, 1, bullet (BulletPattern.Straight, 3, -8, 0.1f, ENEMY_BULLET)),
			foe (EnemyPattern.Shield, 20, 30, 0, 1, 2, new BulletData ()),
			foe (EnemyPattern.Heal, 5, 25, 1, 2, 3, new BulletData ())
		};
	}

	static Transform canvas(){
		// Rebuilt on each load, so a name such as "exit", used in both scenes, refers only to the
		// current scene's button.
		buttons = new Dictionary<string, (GameObject, Action)> ();
		// Camera.main finds the camera by this tag.
		make (null, "MainCamera").AddComponent<Camera> ();
		scaler = make (null).AddComponent<CanvasScaler> ();
		make (null).AddComponent<screen_initializer> ().scaler = scaler;
		return scaler.transform;
	}

	static GameObject make(Transform parent, string tag = "Untagged"){
		GameObject made = new GameObject ();
		made.tag = tag;
		made.transform.parent = parent;
		return made;
	}

	static Transform point(Transform parent, float x, float y){
		Transform made = make (parent).transform;
		made.localPosition = new Vector3 (x, y, 0);
		return made;
	}

	/// <summary>
	/// The object is empty; a click goes straight to the stored action, and only the object's
	/// active state decides whether it is allowed.
	/// </summary>
	static GameObject button(string name, Transform parent, Action click){
		GameObject made = make (parent);
		buttons [name] = (made, click);
		return made;
	}

	/// <summary>
	/// A fade over a CanvasGroup of its own, opaque or clear from the start.
	/// </summary>
	static staff_fade fade(Transform parent, float alpha){
		GameObject target = make (parent);
		target.AddComponent<CanvasGroup> ().alpha = alpha;
		// The target is active only if it starts visible; the staff_fade sits on a sibling object,
		// not on the target.
		target.SetActive (alpha > 0);
		staff_fade made = make (parent).AddComponent<staff_fade> ();
		made.FadeTarget = target;
		return made;
	}

	static BulletData bullet(BulletPattern pattern, int damage, float speed, float size, int layer){
		// The size is twice as tall as it is wide, so 0.1 gives 0.1 by 0.2; the layer becomes a
		// bit mask, so PLAYER_BULLET 10 gives 1024.
		return new BulletData { Pattern = pattern, Damage = damage, moveSpeed = speed, mat = new Material (), Size = new Vector3 (size, size * 2, 1), layer = 1 << layer };
	}

	static EnemyData foe(EnemyPattern pattern, int hp, int point, float speed, float min, float max, BulletData shot){
		// Every foe gets CollideDamage 10 and a size of 0.5 by 0.5; min and max become its
		// frequency range.
		return new EnemyData { Pattern = pattern, MaxHp = hp, Point = point, CollideDamage = 10, moveSpeed = speed, customBullet = shot, mat = new Material (), size = new Vector2 (0.5f, 0.5f), frequency = new Frequency { min = min, max = max } };
	}
}
