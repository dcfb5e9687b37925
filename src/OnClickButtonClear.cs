/*
 * On click, clears the team's runemal list after the removal sound and button animation; a button
 * flagged disabled only plays the error sound.
 */
using UnityEngine;
using System.Collections;

public class OnClickButtonClear : MonoBehaviour
{
	public ButtonAnimation scriptButtonAnimation;
	public SetEnabledButton scriptSetEnabledButton;
	public TeamInformationListOfRunemals scriptTeamInformationListOfRunemals;
	
	private IEnumerator OnClick()
	{
		if(scriptSetEnabledButton.disabled)
		{
			Singleton<AudioManager>.Instance.playSFX ("error");
		}
		else
		{
			// The removal sound plays before the animation, so it is heard at once.
			Singleton<AudioManager>.Instance.playSFX ("quitar_runemal");

			yield return StartCoroutine (scriptButtonAnimation.play ());

			scriptTeamInformationListOfRunemals.clear ();
		}
	}
}
