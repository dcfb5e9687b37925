/*
 * After the animation, asks the server API to retry, sets the label to the localized no-server
 * text, and hides the sending-data object if one is assigned.
 */
using UnityEngine;
using System.Collections;

public class OnClickButtonRetryClean : MonoBehaviour
{
	public ButtonAnimation scriptButtonAnimation;
	public UILabel label;
	public GameObject sendingDataToServer;

	private IEnumerator OnClick()
	{
		yield return StartCoroutine (scriptButtonAnimation.play ());

		Singleton<Server_api>.Instance.retry ();

		label.text = Singleton<LocaleManager>.Instance.getString ("no_server");

		if (sendingDataToServer != null) {
			sendingDataToServer.SetActive (false);
		}

	}
}
