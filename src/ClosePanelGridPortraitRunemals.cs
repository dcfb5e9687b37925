/*
 * Closes the portrait grid popup. A click first plays the optional button animation, then close
 * asks the team list to hide the grid with the all-except-team filter.
 */
using UnityEngine;
using System.Collections;

public class ClosePanelGridPortraitRunemals : ClosePopUp {

	public ButtonAnimation scriptButtonAnimation;
	public TeamInformationListOfRunemals scriptTeamInformationListOfRunemals;
	
	System.Collections.IEnumerator OnClick () {

		if (scriptButtonAnimation != null)
			yield return StartCoroutine (scriptButtonAnimation.play());

		close();
	}

	public override void close () {
		scriptTeamInformationListOfRunemals.setEnablePanelGridPortraitRunemals (false,PanelGridPortraitRunemalsManager.ShowRunemal.ALL_EXCEPT_TEAM, "-1");
	}
}
