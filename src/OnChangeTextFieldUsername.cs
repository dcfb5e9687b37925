/*
 * Enables the linked button only while the username field holds three or more characters, and
 * disables it otherwise.
 */
using UnityEngine;

public class OnChangeTextFieldUsername : MonoBehaviour {
	
	public UIInput input;
	public SetEnabledButton scriptSetEnabledButton;

	public void OnChange () {
		if (input.value.Length > 2) {
			scriptSetEnabledButton.enable();
		} else {
			scriptSetEnabledButton.disable ();
		}
	}

}
