/*
 * Fades a CanvasGroup in or out by FadeSpeed per 0.01 s tick; IsClear changes only when a fade
 * finishes, so callers poll it to learn that a transition is complete.
 */
using UnityEngine;

public class staff_fade : MonoBehaviour {

	public GameObject FadeTarget;

	public float FadeSpeed = 0.01f;

	CanvasGroup targetGroup;

	bool isClear;
	bool targetIsClear;

	public bool IsClear{
		get { return isClear; }
	}

	public void setClear(bool act){
		CancelInvoke ();

		targetIsClear = act;
		// The target is enabled before fading in and disabled only after fading out fully.
		if (!targetIsClear)
			FadeTarget.SetActive (true);

		InvokeRepeating(targetIsClear ? "action_clear" : "action_appear", 0f, 0.01f);
	}

	public void immadiateClear(bool act){
		CancelInvoke ();
		targetGroup.alpha = act ? 0 : 1;

		FadeTarget.SetActive (!act);
		isClear = act;
	}

	void action_clear(){
		targetGroup.alpha = Mathf.Clamp (targetGroup.alpha - FadeSpeed, 0f, 1f);
		if (targetGroup.alpha <= 0f) {
			FadeTarget.SetActive (false);
			isClear = targetIsClear;
			CancelInvoke ();
		}
	}

	void action_appear(){
		targetGroup.alpha = Mathf.Clamp (targetGroup.alpha + FadeSpeed, 0f, 1f);
		if (targetGroup.alpha >= 1f) {
			isClear = targetIsClear;
			CancelInvoke ();
		}
	}

	void Awake(){
		if (FadeTarget == null) {
			FadeTarget = gameObject;
		}

		targetGroup = FadeTarget.GetComponent<CanvasGroup> ();
		// The initial state comes from the group's starting alpha.
		isClear = targetGroup.alpha <= 0;
	}
}
