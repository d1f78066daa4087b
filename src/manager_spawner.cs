/*
 * Spawns enemies in waves from a pool: action_spawn ticks every 0.01 s, and each time its
 * countdown expires it raises master_game.STAGE and spawns a wave at random x along the spawn line
 * above the screen. The pool, live count and move nodes are static, so enemies and bullets read
 * them directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class manager_spawner : MonoBehaviour {
	public GameObject obj_enemy;

	public static List<element_enemy> EnemyList;
	public EnemyData[] CustomEnemyData;
	public static Vector2 SpawnNode = new Vector2();
	public static Vector2[] MoveNode = new Vector2[6];

	public static int EnemyLiveCount;
	public static int EnemyFinalCount;

	int objNum;
	float spawnTime = 3f;

	public bool spawnEnemy(Vector3 SummonPos, int dataNum){
		objNum = 0;
		while (objNum < EnemyList.Count) {
			if (!EnemyList [objNum].gameObject.activeSelf) {
				break;
			}
			objNum++;
		}
		// Same 1000 cap as the bullet pool; false tells the wave loop to stop.
		if (objNum >= 1000) {
			return false;
		} else if (objNum >= EnemyList.Count) {
			add_element ();
		}

		// Tracks the highest pool index handed out.
		if (EnemyFinalCount < objNum) {
			EnemyFinalCount = objNum;
		}

		EnemyList [objNum].init (SummonPos, CustomEnemyData [dataNum]);

		return true;
	}

	void add_element(){
		GameObject curPre = Instantiate (obj_enemy) as GameObject;
		EnemyList.Add (curPre.GetComponent<element_enemy>());
		curPre.SetActive (false);
	}


	public void pause_spawn(){
		CancelInvoke ();
	}

	public void start_spawn(){
		if (!IsInvoking ()) {
			InvokeRepeating ("action_spawn", 0f, 0.01f);
		}
	}

	void action_spawn(){
		if ((spawnTime -= 0.01f) < 0) {
			master_game.STAGE++;
			// The first wave comes after 3 s, then every 6 s; a wave holds STAGE enemies, at most
			// 15, and stops at 60 live, e.g. stage 4 spawns 4.
			spawnTime = 6;
			for (int i = 0; i < master_game.STAGE && EnemyLiveCount < 60 && i < 15; i++) {
				SpawnNode.x = Random.Range (master_game.MapMinSize.x, master_game.MapMaxSize.x);
				if(!spawnEnemy (SpawnNode, Random.Range (0, CustomEnemyData.Length))){
					break;
				}
			}
		}
	}

	public void pause_all_enemy(){
		foreach (GameObject a in GameObject.FindGameObjectsWithTag("Enemy")) {
			a.GetComponent<element_enemy> ().pause_move ();
		}
	}

	public void start_all_enemy(){
		foreach (GameObject a in GameObject.FindGameObjectsWithTag("Enemy")) {
			a.GetComponent<element_enemy> ().start_move ();
		}
	}

	public void reset(){
		for (int i = 0; i < EnemyList.Count; i++) {
			if (EnemyList [i].gameObject.activeSelf) {
				EnemyList [i].disable ();
			}
		}
		EnemyLiveCount = 0;
		EnemyFinalCount = 0;

		spawnTime = 3;
	}

	void Awake(){
		EnemyList = new List<element_enemy> ();
		EnemyLiveCount = 0;
		EnemyFinalCount = 0;

		spawnTime = 3;

		for (int i = 0; i < 100; i++) {
			add_element ();
		}

		for (int i = 0; i < 6; i++) {
			// Six heights at 40% to 90% of the screen in 10% steps using integer pixels, e.g. a
			// height of 1080 gives 432 to 972.
			MoveNode [i] = Camera.main.ScreenToWorldPoint (new Vector2 (0, (i+4) * (Screen.height / 10)));
		}

		// The spawn line is 20 pixels above the top edge.
		SpawnNode = Camera.main.ScreenToWorldPoint (new Vector2 (0, Screen.height + 20));
	}
}
