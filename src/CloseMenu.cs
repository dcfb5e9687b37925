/*
 * Closes the menu on click after the optional button animation. It first calls
 * LocaleManager.confirmChangeLang and only then deactivates gameObjectMenu.
 */
using UnityEngine;
using System.Collections;

public class CloseMenu : ClosePopUp
{
	public ButtonAnimation scriptButtonAnimation;
	
	public GameObject gameObjectMenu;
	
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
		Singleton<LocaleManager>.Instance.confirmChangeLang();
		gameObjectMenu.SetActive(false);
	}
}
