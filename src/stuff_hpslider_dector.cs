/*
 * Child trigger of an enemy: a bullet hit subtracts its damage from the parent enemy's HP and
 * returns the bullet to its pool; anything else is ignored.
 */
using UnityEngine;

public class stuff_hpslider_dector : MonoBehaviour {
	element_enemy mother;

	void OnTriggerEnter2D(Collider2D col){
		if (col.tag != "Bullet") {
			return;
		}

		element_bullet curBullet = col.GetComponent<element_bullet> ();
		mother.HP -= curBullet.thisData.Damage;

		curBullet.disable ();
	}

	void Awake(){
		mother = transform.parent.GetComponent<element_enemy> ();
	}
}
