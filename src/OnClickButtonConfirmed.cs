/*
 * A pop-up close button. It overrides close so that closing, which happens after the animation,
 * reports the confirmation to the inventory and shop manager.
 */
using UnityEngine;
using System.Collections;

public class OnClickButtonConfirmed : ClosePopUp
{
	public ButtonAnimation scriptButtonAnimation;
	public NextStepInventoryAndShopManager scriptNextStepInventoryAndShopManager;
	
	public IEnumerator OnClick()
	{	
		yield return StartCoroutine (scriptButtonAnimation.play ());

		close ();
	}

	public override void close()
	{
		scriptNextStepInventoryAndShopManager.onClickButtonConfirmed ();
	}
}
