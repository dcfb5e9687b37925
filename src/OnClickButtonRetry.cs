/*
 * After the animation, asks the server API to retry and sets the label to the localized no-server
 * text. When both objects are assigned, it also swaps the retry button for the rotating sprite.
 */
using UnityEngine;
using System.Collections;

public class OnClickButtonRetry : MonoBehaviour
{
	public ButtonAnimation scriptButtonAnimation;
	public UILabel label;
	public GameObject gameObjectSpriteRotate;
	public GameObject gameObjectRetry;

	private IEnumerator OnClick()
	{
		yield return StartCoroutine (scriptButtonAnimation.play ());

		Singleton<Server_api>.Instance.retry ();

		label.text = Singleton<LocaleManager>.Instance.getString ("no_server");

		if (gameObjectSpriteRotate != null && gameObjectRetry != null) 
		{
			gameObjectRetry.SetActive(false);
			gameObjectSpriteRotate.SetActive(true);
		}

	}
}
