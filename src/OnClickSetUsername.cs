/*
 * After the disabled check and animation, creates the user on the server with the label's text as
 * the username. The username parent object is hidden once that request's coroutine ends.
 */
using UnityEngine;
using System.Collections;

public class OnClickSetUsername : MonoBehaviour
{
	public ButtonAnimation scriptButtonAnimation;
	public UILabel input;
	public SetEnabledButton scriptSetEnabledButton;
	public GameObject gameObjectParentUsername;
	public GameObject gameObjectPopUpWelcomeToRuneIsland;

	private IEnumerator OnClick()
	{
		if(scriptSetEnabledButton.disabled)
		{
			Singleton<AudioManager>.Instance.playSFX ("error");
		}
		else
		{
			yield return StartCoroutine (scriptButtonAnimation.play ());

			// Started as a separate coroutine, so OnClick ends without waiting for the server
			// call.
			StartCoroutine (createUser ());
		}
	}

	public IEnumerator createUser()
	{
		yield return StartCoroutine (Singleton<Server_api>.Instance.create_user (input.text));
		
		gameObjectParentUsername.SetActive (false);
	}
}
