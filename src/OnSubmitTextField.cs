/*
 * On submit, a username under three characters plays an error sound; otherwise the field plays a
 * click and starts createUser on the linked script.
 */
using UnityEngine;

public class OnSubmitTextField : MonoBehaviour {
	
	public UIInput input;
	public OnClickSetUsername scriptOnClickSetUsername;

	public void OnSubmit () {
		if (input.value.Length < 3) {
			Singleton<AudioManager>.Instance.playSFX("error");
		} else {
			Singleton<AudioManager>.Instance.playSFXLocal("click_menu");
			StartCoroutine (scriptOnClickSetUsername.createUser ());
		}
	}
}
