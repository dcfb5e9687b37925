/*
 * After the button animation, forwards the sell confirmation to the shared inventory and shop
 * manager, which does the work.
 */
using UnityEngine;
using System.Collections;

public class OnClickButtonConfirmSellRunemal : MonoBehaviour
{
	public ButtonAnimation scriptButtonAnimation;
	public NextStepInventoryAndShopManager scriptNextStepInventoryAndShopManager;

	private IEnumerator OnClick()
	{
		yield return StartCoroutine (scriptButtonAnimation.play ());

		scriptNextStepInventoryAndShopManager.onClickButtonConfirmSell ();
	}
}
