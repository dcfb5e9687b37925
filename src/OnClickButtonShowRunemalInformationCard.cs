/*
 * Opens the information card for the user runemal id held by the information manager, then hides
 * the manager's object. The id is read while the manager is still active.
 */
using UnityEngine;
using System.Collections;

public class OnClickButtonShowRunemalInformationCard : MonoBehaviour
{
	public ButtonAnimation scriptButtonAnimation;
	public GameObject gameObjectRunemalInformationManager;
	public RunemalInformationManager scriptRunemalInformationManager;
	public RunemalInformationCard scriptRunemalInformationCard;

	private IEnumerator OnClick()
	{
		yield return StartCoroutine (scriptButtonAnimation.play ());
		
		scriptRunemalInformationCard.enableAndSetCard (scriptRunemalInformationManager.userRunemalId);
		
		gameObjectRunemalInformationManager.SetActive (false);
	}
}
