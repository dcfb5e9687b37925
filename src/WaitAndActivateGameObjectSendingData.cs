/*
 * Shows the server wait popup in one of three modes. SENDING_DATA starts almost transparent and
 * fades in after a one-second delay, PIRATE shows the pirate popup at once, and LOADING_COMBAT
 * shows the sending popup at once. In both sending modes the spinner appears only while the retry
 * button is hidden.
 */
using UnityEngine;
using System.Collections;

public class WaitAndActivateGameObjectSendingData : MonoBehaviour {

	public UIPanel panel;
	public GameObject gameObjectSendingDataToServer;
	public GameObject gameObjectPopUpSendingData;
	public GameObject gameObjectPopUpPirate;
	public GameObject gameObjectSpriteRotates;
	public GameObject gameObjectRetry;

	public void enable (Server_api.PopUpSendingDataToServer popUp) {
		if (popUp == Server_api.PopUpSendingDataToServer.SENDING_DATA) {
			panel.alpha = 0.01f;

			gameObjectPopUpPirate.SetActive (false);
			gameObjectSpriteRotates.SetActive (false);
			gameObjectPopUpSendingData.SetActive (true);
			gameObjectSendingDataToServer.SetActive (true);

			StartCoroutine (showPanel ());
		} else if (popUp == Server_api.PopUpSendingDataToServer.PIRATE) {
			panel.alpha = 1f;

			gameObjectPopUpSendingData.SetActive (false);
			gameObjectPopUpPirate.SetActive (true);
			gameObjectSendingDataToServer.SetActive (true);
		} else if (popUp == Server_api.PopUpSendingDataToServer.LOADING_COMBAT) {
			panel.alpha = 1f;

			gameObjectPopUpPirate.SetActive (false);
			gameObjectSpriteRotates.SetActive (false);
			gameObjectPopUpSendingData.SetActive (true);
			gameObjectSendingDataToServer.SetActive (true);

			if (!gameObjectRetry.activeSelf) {
				gameObjectSpriteRotates.SetActive (true);
			}
		}
	}

	private IEnumerator showPanel () {
		yield return new WaitForSeconds (1f);

		while (panel.alpha < 1f) {
			// At 6 alpha per second the fade from 0.01 to 1 takes about 0.17 s.
			panel.alpha = Mathf.MoveTowards (panel.alpha, 1, 6f * Time.deltaTime);
			yield return null;
		}

		panel.alpha = 1f;

		if (!gameObjectRetry.activeSelf) {
			gameObjectSpriteRotates.SetActive (true);
		}
	}
}
