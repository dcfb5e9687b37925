/*
 * Handles a click on an empty team slot. When a tutorial gate is wired and disabled, the click
 * only plays an error sound; otherwise it plays the button animation and then passes the slot
 * index to the team list.
 */
using UnityEngine;
using System.Collections;

public class OnClickEmptyRunemal : MonoBehaviour {
	
	public ButtonAnimation scriptButtonAnimation;
	public SetEnabledButtonTeamTutorial scriptSetEnabledButtonTeamTutorial;
	public TeamInformationListOfRunemals scriptTeamInformationListOfRunemals;

	private void OnClick () {
		if (scriptSetEnabledButtonTeamTutorial != null) {
			if (scriptSetEnabledButtonTeamTutorial.disabled) {
				Singleton<AudioManager>.Instance.playSFX("error");
			} else {
				StartCoroutine(clickEmptyRunemal());
			}
		} else {
			StartCoroutine(clickEmptyRunemal());
		}
	}

	private IEnumerator clickEmptyRunemal () {
		yield return StartCoroutine(scriptButtonAnimation.play());

		// The slot index is read from the parent object's name, so that name must be an integer or
		// int.Parse throws.
		scriptTeamInformationListOfRunemals.onClickEmptyRunemal (int.Parse (transform.parent.name));
	}

}
