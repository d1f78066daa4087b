using UnityEngine;
using UnityEngine.UI;

public class staff_game_hpslider : Slider {

	public void init(int Value){
		// maxValue is set first so the new value isn't clamped to the old maximum.
		value = maxValue = Value;
	}

	public void receiveDamage(int Damage){
		value -= Damage;
	}

}
