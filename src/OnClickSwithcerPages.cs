/*
 * Plays a click sound and a grow-and-shrink bounce on a page arrow, with its collider disabled
 * until the bounce ends. Any object not named PreviousPage is drawn mirrored, so its x scale is
 * kept negative for the whole animation.
 */
using UnityEngine;
using System.Collections;

public class OnClickSwithcerPages : MonoBehaviour {

	public PanelGridPortraitRunemalsManager scriptPanelGridPortraitRunemalsManager;

	private IEnumerator OnClick () {
		GetComponent<BoxCollider> ().enabled = false;
		Singleton<AudioManager>.Instance.playSFXLocal("click_menu");

		yield return StartCoroutine(animationClick ());
		
		GetComponent<BoxCollider> ().enabled = true;
	}

	private IEnumerator animationClick () {
		float maxScale = 1.15f;
		// Reads y because x is negative on the mirrored arrow, while y holds the unsigned size.
		float originalScale = transform.localScale.y;
		float scale = originalScale;
		float speed = 2.5f;
		
		while (scale < maxScale) {
			scale = Mathf.MoveTowards (scale, maxScale, speed * Time.deltaTime);
			if (name == "PreviousPage") {
				transform.localScale = new Vector3 (scale, scale, 1);
			} else {
				// Negating x keeps the arrow mirrored while its size follows the same scale as
				// PreviousPage.
				transform.localScale = new Vector3 (scale * -1, scale, 1);
			}
			yield return null;
		}
		
		scale = maxScale;
		if (name == "PreviousPage") {
			transform.localScale = new Vector3 (scale, scale, 1);
		} else {
			transform.localScale = new Vector3 (scale * -1, scale, 1);
		}
		
		while (scale > originalScale) {
			scale = Mathf.MoveTowards (scale, originalScale, speed * Time.deltaTime);
			if (name == "PreviousPage") {
				transform.localScale = new Vector3 (scale, scale, 1);
			} else {
				transform.localScale = new Vector3 (scale * -1, scale, 1);
			}
			yield return null;
		}
		
		scale = originalScale;
		if (name == "PreviousPage") {
			transform.localScale = new Vector3 (originalScale, originalScale, 1);
		} else {
			transform.localScale = new Vector3 (originalScale * -1, originalScale, 1);
		}
	}
}
