/*
 * Each time this object is enabled, it hides the retry button and shows the spinner, then after
 * five seconds hides the spinner and shows the retry button.
 */
using UnityEngine;
using System.Collections;

public class WaitAndRetry : MonoBehaviour {

	public GameObject gameObjectSpriteRotate;
	public GameObject gameObjectButtonRetry;
	private float timeout = 5f;

	private void OnEnable () {
		StartCoroutine (waitAndRetry ());
	}
	
	public IEnumerator waitAndRetry () {
		gameObjectButtonRetry.SetActive (false);
		gameObjectSpriteRotate.SetActive (true);

		int numAttemps = 0;

		yield return  new WaitForSeconds (timeout);
		numAttemps++;

		if (numAttemps <= 1) {
			gameObjectSpriteRotate.SetActive (false);
			gameObjectButtonRetry.SetActive (true);
		} else {
			transform.parent.gameObject.SetActive (false);
		}
	}
}
