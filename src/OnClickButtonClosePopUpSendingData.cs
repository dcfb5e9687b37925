/*
 * Hides the sending-data-to-server object once the button animation has finished.
 */
using UnityEngine;
using System.Collections;

public class OnClickButtonClosePopUpSendingData : MonoBehaviour
{
	public ButtonAnimation scriptButtonAnimation;
	public GameObject gameObjectSendingDataToServer;

	private IEnumerator OnClick()
	{
		yield return StartCoroutine (scriptButtonAnimation.play ());

		gameObjectSendingDataToServer.SetActive (false);
	}
}
