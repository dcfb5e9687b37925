/*
 * Hides the panel and waits three frame ends so new children are laid out, then repositions the
 * grid, resets the scroll view and shows the panel again. It runs on enable and whenever the grid
 * manager calls it.
 */
using UnityEngine;
using System.Collections;

public class ResetPositionScrollView : MonoBehaviour {

	public UIPanel panel;
	public UIScrollView scrollView;
	public UIGrid grid;

	void OnEnable () {
		StartCoroutine (waitForEndOfFrameAndResetPosition ());
	}

	public IEnumerator waitForEndOfFrameAndResetPosition () {
		panel.alpha = 0.0f;
		yield return new WaitForEndOfFrame ();
		yield return new WaitForEndOfFrame ();
		yield return new WaitForEndOfFrame ();
		grid.Reposition ();
		scrollView.ResetPosition ();
		panel.alpha = 1.0f;
	}
}
