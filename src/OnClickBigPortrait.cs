/*
 * Handles a click on a team portrait whose parent object's name is its slot index. For an empty
 * slot it waits for the animation, then opens the picker to fill that slot. For a filled slot it
 * selects the runemal at once while the animation runs alongside.
 */
using UnityEngine;
using System.Collections;

public class OnClickBigPortrait : MonoBehaviour
{
	public ButtonAnimation scriptButtonAnimation;

	public TeamInformation scriptTeamInformation;

	private IEnumerator OnClick ()
	{
		int index = int.Parse(transform.parent.name);

		if (scriptTeamInformation.emptyInformationAtIndex[index])
		{
			yield return StartCoroutine(scriptButtonAnimation.play());

			scriptTeamInformation.enabledPanelGridPortraitRunemalToAddRunemalForTeam(index);
		}
		else
		{
			scriptTeamInformation.setActiveRunemal(index);

			StartCoroutine(scriptButtonAnimation.play());
			yield return null;
		}
	}
}
