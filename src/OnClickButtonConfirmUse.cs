/*
 * Plays the button animation, then hands the use confirmation to the shared inventory and shop
 * manager, whose step runs as its own coroutine.
 */
using UnityEngine;
using System.Collections;

public class OnClickButtonConfirmUse : MonoBehaviour
{
	public ButtonAnimation scriptButtonAnimation;
	public NextStepInventoryAndShopManager scriptNextStepInventoryAndShopManager;

	private IEnumerator OnClick()
	{
		yield return StartCoroutine (scriptButtonAnimation.play ());

		StartCoroutine(scriptNextStepInventoryAndShopManager.onClickButtonConfirmUse ());
	}
}
