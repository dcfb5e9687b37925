/*
 * Plays the optional button animation on click, waits for it to finish, and then deactivates
 * gameObjectToDisable. close can also be called on its own.
 */
using UnityEngine;
using System.Collections;

public class Close : ClosePopUp
{
	public ButtonAnimation scriptButtonAnimation;

	public GameObject gameObjectToDisable;

	private IEnumerator OnClick ()
	{
		if (scriptButtonAnimation != null)
		{
			yield return StartCoroutine(scriptButtonAnimation.play());
		}
		
		close();
	}

	public override void close ()
	{
		gameObjectToDisable.SetActive(false);
	}
}
