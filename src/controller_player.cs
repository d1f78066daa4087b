/*
 * Drives the player ship from repeating Invoke timers: an input poller (touch on handheld devices,
 * mouse elsewhere) writes a clamped destination, a mover steps toward it, and a shooter requests
 * pooled bullets from master_game.bullet_manager while input is held. Hits by bullets and enemy
 * bodies subtract from the shared static HP slider. reset sets the slider and destination before
 * start runs, and both pause and reset cancel every timer on this component.
 */
using UnityEngine;

public class controller_player : MonoBehaviour {

	public static staff_game_hpslider HPSlider;

	public GameObject GetFarSlider;

	public float MoveSpeed;
	public float DistOffset;
	public Vector3 MoveOffset;

	public Transform Shoot_Pos;
	public Transform[] Launch_Pos;

	public BulletData[] custom_bullet;

	float time_count;
	bool onInput;
	bool launchLeft = true;

	Vector2 Dest;


	public void reset(){
		CancelInvoke ();

		HPSlider.init (50);

		transform.position = Camera.main.ScreenToWorldPoint (new Vector2(Screen.width/2, Screen.height*0.1f));
		Dest = transform.position;
	}

	public void pause(){
		CancelInvoke ();
	}

	public void start(){
		// Guard keeps repeated start calls, such as a second resume, from stacking duplicate
		// timers.
		if (IsInvoking()) {
			return;
		}
			
		if (SystemInfo.deviceType == DeviceType.Handheld) {
			InvokeRepeating ("action_input_mobile", 0f, 0.01f);
		} else {
			InvokeRepeating ("action_input_computer", 0f, 0.01f);
		}

		InvokeRepeating ("action_move", 0f, 0.01f);

		InvokeRepeating ("action_shoot", 0f, 0.1f);
	}

	void action_input_mobile(){
		if ((onInput = Input.touchCount > 0)) {
			// Destination is the pointer's world point plus MoveOffset, clamped into the inner box
			// between 10% and 90% of the screen.
			Dest = (MoveOffset + Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position));
			Dest.x = Mathf.Clamp (Dest.x, master_game.MapMinLowSize.x, master_game.MapMaxLowSize.x);
			Dest.y = Mathf.Clamp (Dest.y, master_game.MapMinLowSize.y, master_game.MapMaxLowSize.y);
		}
	}

	void action_input_computer(){
		if((onInput = Input.GetMouseButton(0) || Input.GetMouseButtonDown(0))){
			Dest = (MoveOffset + Camera.main.ScreenToWorldPoint(Input.mousePosition ));
			Dest.x = Mathf.Clamp (Dest.x, master_game.MapMinLowSize.x, master_game.MapMaxLowSize.x);
			Dest.y = Mathf.Clamp (Dest.y, master_game.MapMinLowSize.y, master_game.MapMaxLowSize.y);
		}
	}

	void action_move(){
		// Moves a fixed MoveSpeed per 0.01 s tick and stops once within DistOffset of the
		// destination.
		if(onInput && Vector2.Distance(Dest, transform.position) >= DistOffset){
			transform.Translate ((Dest - (Vector2)transform.position).normalized * MoveSpeed);
		}
	}

	void action_shoot(){
		if (onInput) {
			master_game.bullet_manager.requestBullet (Shoot_Pos.position, custom_bullet [0]);

			// time_count starts at 0, so the first shot also fires a launcher; the next tick takes
			// 0.1 to exactly 0 (not below) and the one after to -0.1, so launchers fire every
			// second tick, alternating Launch_Pos 0 and 1.
			if ((time_count -= 0.1f) < 0) {
				if (launchLeft) {
					master_game.bullet_manager.requestBullet (Launch_Pos [0].position, custom_bullet [1]);
				} else {
					master_game.bullet_manager.requestBullet (Launch_Pos [1].position, custom_bullet [1]);
				}
				launchLeft = !launchLeft;

				time_count = 0.1f;
			}

		}
	}

	void OnTriggerEnter2D(Collider2D col){
		if (col.tag == "Bullet") {
			element_bullet curBullet = col.GetComponent<element_bullet> ();
			HPSlider.receiveDamage (curBullet.thisData.Damage);

			curBullet.disable ();
		} else if (col.tag == "EnemyBody") {
			// The enemy collider sits on a child, so the element_enemy is read from its parent.
			element_enemy curEnemy = col.transform.parent.GetComponent<element_enemy> ();
			HPSlider.receiveDamage (curEnemy.thisData.CollideDamage);

			curEnemy.disable ();
		}
	}

	void Awake(){
		HPSlider = GameObject.FindGameObjectWithTag ("PlayerSlider").GetComponent<staff_game_hpslider> ();
		reset ();
	}
}
