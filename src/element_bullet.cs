/*
 * Pooled projectile: init copies its BulletData, activates it and starts a repeating 0.01 s mover
 * chosen by name from the pattern, and disable stops the mover and deactivates it so
 * manager_bullet can reuse it.
 */
using UnityEngine;

public class element_bullet : MonoBehaviour {

	MeshRenderer thisRenderer;
	GameObject TargetObject;
	public BulletData thisData;

	public void init(Vector3 location, BulletData data){
		thisData = data;

		gameObject.SetActive (true);
		transform.position = location;
		transform.localScale = data.Size;
		gameObject.layer = mask_to_layer (data.layer);
		thisRenderer.material = data.mat;

		start_move ();
	}

	/// <summary>
	/// Converts a single-bit mask to its layer index by counting halvings, e.g. 256 gives 8; 0 and
	/// 1 both give 0.
	/// </summary>
	int mask_to_layer(int data){
		int re = 0;
		while (data > 1) {
			data /= 2;
			re++;
		}
		return re;
	}

	public void disable(){
		if (thisData.Pattern == BulletPattern.Guided) {
			TargetObject = null;
		}
		CancelInvoke ();
		gameObject.SetActive (false);
	}


	void action_Straight(){
		transform.Translate (Vector3.up * thisData.moveSpeed * 0.01f);
	}

	void action_Guided(){
		if (TargetObject == null) {
			action_Straight ();

			// Targets a random one of the first EnemyLiveCount objects tagged Enemy; a deactivated
			// target is dropped and a new one is chosen on a later tick.
			if (manager_spawner.EnemyLiveCount > 0) {
				TargetObject = GameObject.FindGameObjectsWithTag ("Enemy") [Random.Range (0, manager_spawner.EnemyLiveCount)];
			}
		} else {
			if (!TargetObject.activeSelf) {
				TargetObject = null;
				return;
			}

			transform.Translate((TargetObject.transform.position - transform.position).normalized * thisData.moveSpeed * 0.01f);
		}
	}

	public void pause_move(){
		CancelInvoke ();
	}

	public void start_move(){
		InvokeRepeating ("action_" + thisData.Pattern.ToString(), 0f, 0.01f);
	}

	void OnBecameInvisible(){
		disable ();
	}


	void Awake(){
		thisRenderer = GetComponent<MeshRenderer> ();
	}
}
