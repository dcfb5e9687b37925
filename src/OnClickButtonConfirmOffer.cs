/*
 * After the button animation, forwards the offer confirmation to the shared inventory and shop
 * manager, which does the work.
 */
using UnityEngine;
using System.Collections;

public class OnClickButtonConfirmOffer : MonoBehaviour
{
	public ButtonAnimation scriptButtonAnimation;
	public NextStepInventoryAndShopManager scriptNextStepInventoryAndShopManager;

	private IEnumerator OnClick()
	{
		yield return StartCoroutine (scriptButtonAnimation.play ());

		scriptNextStepInventoryAndShopManager.onClickButtonConfirmOffer ();
	}
}
