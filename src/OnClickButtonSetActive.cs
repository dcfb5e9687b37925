/*
 * Activates the target object on click, playing the button animation first only when one is
 * assigned.
 */
using UnityEngine;
using System.Collections;

public class OnClickButtonSetActive : MonoBehaviour
{
	public GameObject gameObjectToActive;
	public ButtonAnimation scriptButtonAnimation;

	private IEnumerator OnClick()
	{
		if(scriptButtonAnimation != null)
		{
			yield return StartCoroutine (scriptButtonAnimation.play ());
		}

		gameObjectToActive.SetActive (true);
	}
}
