using UnityEngine;

/// <summary>
/// Pooled enemy whose health lives in a child slider: init loads EnemyData, places it and starts
/// two timers, a 0.01 s pattern mover picked by name and a 0.1 s health check that also advances
/// surviveTime. The pattern movers share moveVector, dir, count, YNode and shootTime, with count
/// marking how many timed waypoint changes have happened. disable keeps
/// manager_spawner.EnemyLiveCount in step, scores a kill and may drop a health kit.
/// </summary>
public class element_enemy : MonoBehaviour {

	staff_game_hpslider thisSlider;
	MeshRenderer thisRenderer;
	Transform thisModelTransform;

	/// <summary>
	/// HP is the slider value, so writes are clamped by the slider to its range.
	/// </summary>
	public int HP{
		set{ thisSlider.value = value; }
		get{ return (int)thisSlider.value; }
	}
	public EnemyData thisData;

	Vector3 moveVector = new Vector2 ();

	float t;
	float YNode;
	int count;
	int dir;

	float shootTime;

	/// <summary>
	/// Wraps to 0 once past 100000 so the timed comparisons restart; it gains 0.1 per health check,
	/// so it counts roughly seconds.
	/// </summary>
	float surviveTime{
		set{
			if ((t = value) > 100000f) {
				t = 0;
			}
		}
		get{ return t; }
	}

	public void init(Vector3 SummonPosition, EnemyData data){
		thisData = data;

		thisSlider.init (data.MaxHp);
		thisSlider.transform.position = transform.position + new Vector3(0f, data.size.y / 2f + 0.05f, 0);

		thisModelTransform.localScale = data.size;
		thisModelTransform.localRotation = Quaternion.Euler (Vector3.zero);
		thisRenderer.material = data.mat;

		transform.position = moveVector = SummonPosition;

		surviveTime = count = 0;
		// Shot countdown in seconds, drawn from min to max + 1 and reduced by 0.01 per mover call.
		shootTime = Random.Range(thisData.frequency.min,thisData.frequency.max + 1f);
		dir = 1;

		gameObject.SetActive (true);
		manager_spawner.EnemyLiveCount++;
		start_move ();
	}

	public void disable(){
		CancelInvoke ();
		manager_spawner.EnemyLiveCount--;
		if (thisSlider.value <= 0) {
			master_game.SCORE += thisData.Point;
		}
		// Random.Range with ints excludes 5, so a kit drops with a 1 in 5 chance.
		if (Random.Range (0, 5) == 0) {
			master_game.bullet_manager.requestBullet (transform.position, master_game.bullet_manager.health_kit);
		}
		gameObject.SetActive (false);
	}


	public void checkHealth(){
		if (thisSlider.value <= 0 || transform.position.y < master_game.MapMinSize.y) {
			disable ();
		}
		surviveTime += 0.1f;
	}

	public void pause_move(){
		CancelInvoke ();
	}

	public void start_move(){
		InvokeRepeating ("action_" + thisData.Pattern.ToString(), 0f, 0.01f);
		InvokeRepeating ("checkHealth", 0f, 0.1f);
	}

	void action_RunAndGun(){
		// Every 6 s picks a new target height from MoveNode, then eases toward it by 5% per tick
		// while bouncing horizontally inside the inner box.
		if (surviveTime > (6 * count)) {
			YNode = manager_spawner.MoveNode [Random.Range (0, manager_spawner.MoveNode.Length)].y;
			count++;
		}

		if ((shootTime -= 0.01f) < 0) {
			master_game.bullet_manager.requestBullet (transform.position, thisData.customBullet);
			shootTime = Random.Range(thisData.frequency.min,thisData.frequency.max + 1f);
		}

		if (moveVector.x > master_game.MapMaxLowSize.x) {
			dir = -1;
		}
		if (moveVector.x < master_game.MapMinLowSize.x) {
			dir = 1;
		}

		moveVector.x += dir*thisData.moveSpeed * 0.01f;
		moveVector.y = Mathf.Lerp(moveVector.y, YNode, 0.05f);
		transform.position = moveVector;
	}

	void action_Rush(){
		if (moveVector.x > master_game.MapMaxLowSize.x) {
			dir = -1;
		}
		if (moveVector.x < master_game.MapMinLowSize.x) {
			dir = 1;
		}

		moveVector.x += dir * thisData.moveSpeed*0.5f * 0.01f;
		moveVector.y -= thisData.moveSpeed * 0.01f;
		transform.position = moveVector;
	}

	void action_OneBursts(){
		// Every 2 s picks a point within 1 unit of the player's clamped x, between the lowest move
		// node and the inner top, and lerps there at moveSpeed/100 per tick.
		if (surviveTime > (2 * count)) {
			float tempX = Mathf.Clamp (master_game.playerController.transform.position.x, master_game.MapMinLowSize.x, master_game.MapMaxLowSize.x);
			moveVector.Set (Random.Range(tempX - 1, tempX + 1), Random.Range(manager_spawner.MoveNode[0].y, master_game.MapMaxLowSize.y), 0);
			count++;
		}

		if ((shootTime -= 0.01f) < 0) {
			master_game.bullet_manager.requestBullet (transform.position, thisData.customBullet);
			shootTime = Random.Range(thisData.frequency.min,thisData.frequency.max + 1f);
		}

		transform.position = Vector3.Lerp (transform.position, moveVector, (thisData.moveSpeed/100));
	}

	void action_Shield(){
		if (dir == 1) {
			if (moveVector.y < master_game.MapMinLowSize.y) {
				dir = -1;
			}
		} else if (dir == -1) {
			if (moveVector.y > master_game.MapMaxLowSize.y) {
				dir = 1;
			}
		}

		// During the first 0.1 s moveSpeed is rerolled from frequency; thisData is a struct copy,
		// so only this enemy changes. shootTime here accumulates the spin angle.
		if (surviveTime < 0.1f) {
			thisData.moveSpeed = Random.Range(thisData.frequency.min, thisData.frequency.max);
		}
		thisModelTransform.localRotation = Quaternion.Euler (0f, 0f, shootTime += thisData.moveSpeed/2);

		// dir 1 moves down; it flips to -1 below the inner bottom and back to 1 above the inner
		// top.
		moveVector.y -= thisData.moveSpeed * 0.01f * dir;
		transform.position = moveVector;
	}

	void action_Heal(){
		if (surviveTime > (10 * count)) {
			YNode = manager_spawner.MoveNode [Random.Range (2, manager_spawner.MoveNode.Length)].y;
			count++;
		}

		if ((shootTime -= 0.01f) < 0) {
			GameObject[] gos = GameObject.FindGameObjectsWithTag ("Enemy");
			// Heals up to five random Enemy-tagged objects by 5 HP each; picks may repeat and may
			// include this enemy.
			for(int i=0; i<5 && i < gos.Length; i++){
				gos [Random.Range (0, gos.Length)].GetComponent<element_enemy> ().HP += 5;
			}
			shootTime = Random.Range(thisData.frequency.min,thisData.frequency.max + 1f);
		}

		if (moveVector.x > master_game.MapMaxLowSize.x) {
			dir = -1;
		}
		if (moveVector.x < master_game.MapMinLowSize.x) {
			dir = 1;
		}

		moveVector.x += dir*thisData.moveSpeed * 0.01f;
		moveVector.y = Mathf.Lerp(moveVector.y, YNode, 0.01f);
		transform.position = moveVector;
	}

	void Awake(){
		// Prefab layout: child 0 is the model with the renderer, child 1 the HP slider.
		thisSlider = transform.GetChild (1).GetComponent<staff_game_hpslider> ();
		thisModelTransform = transform.GetChild (0).GetComponent<Transform> ();
		thisRenderer = thisModelTransform.GetComponent<MeshRenderer> ();
	}
}
