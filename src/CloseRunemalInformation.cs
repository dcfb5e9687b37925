/*
 * Waits for the button animation on click, then has TeamInformationListOfRunemals hide the runemal
 * information. scriptButtonAnimation must be assigned, since it is used without a check.
 */
using UnityEngine;
using System.Collections;

public class CloseRunemalInformation : ClosePopUp
{
	public ButtonAnimation scriptButtonAnimation;

	public TeamInformationListOfRunemals scriptTeamInformationListOfRunemals;

	private IEnumerator OnClick ()
	{
		yield return StartCoroutine(scriptButtonAnimation.play());
		
		close();
	}

	public override void close ()
	{
		scriptTeamInformationListOfRunemals.disableRunemalInformation();
	}
}
