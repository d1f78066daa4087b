/*
 * Object pool for element_bullet: Awake creates 100 inactive bullets and requestBullet reuses the
 * first inactive one, adding one more only when every existing bullet is busy. Pause, start and
 * reset act only on active bullets.
 */
using UnityEngine;
using System.Collections.Generic;

public class manager_bullet : MonoBehaviour {
	public GameObject  obj_bullet;
	private List<element_bullet> BulletList = new List<element_bullet> ();

	public BulletData health_kit;
	int objNum;

	public void requestBullet(Vector3 SummonPos, BulletData data){
		objNum = 0;
		while (objNum < BulletList.Count) {
			if (!BulletList [objNum].gameObject.activeSelf) {
				break;
			}
			objNum++;
		}
		// The pool grows to at most 1000; once the first 1000 are all active the request is
		// dropped silently.
		if (objNum >= 1000) {
			return;
		} else if (objNum >= BulletList.Count) {
			add_element ();
		}
		BulletList [objNum].init (SummonPos, data);
	}

	void add_element(){
		// New instances start inactive so the scan treats them as free.
		GameObject curPre = Instantiate (obj_bullet) as GameObject;
		BulletList.Add (curPre.GetComponent<element_bullet>());
		curPre.SetActive (false);
	}



	public void pause_all_bullet(){
		for (int i = 0; i < BulletList.Count; i++) {
			if (BulletList [i].gameObject.activeSelf) {
				BulletList [i].pause_move ();
			}
		}
	}

	public void start_all_bullet(){
		for (int i = 0; i < BulletList.Count; i++) {
			if (BulletList [i].gameObject.activeSelf) {
				BulletList [i].start_move ();
			}
		}
	}

	public void reset(){
		for (int i = 0; i < BulletList.Count; i++) {
			if (BulletList [i].gameObject.activeSelf) {
				BulletList [i].disable ();
			}
		}
	}

	void Awake(){
		for (int i = 0; i < 100; i++) {
			add_element ();
		}
	}
}
