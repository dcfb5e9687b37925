/*
 * A pop-up close button whose overridden close, run after the animation, calls one of three
 * continue handlers on the inventory and shop manager. The handler is chosen by the typeContinue
 * value set on each button.
 */
using UnityEngine;
using System.Collections;

public class OnClickButtonContinue : ClosePopUp
{
	public ButtonAnimation scriptButtonAnimation;
	public enum enum_continue{EVOLVE, FOUNTAIN, CAPTURE};
	public enum_continue typeContinue;
	public NextStepInventoryAndShopManager scriptNextStepInventoryAndShopManager;

	public IEnumerator OnClick()
	{
		yield return StartCoroutine (scriptButtonAnimation.play ());
		
		close ();
	}

	public override void close()
	{
		// There is no default case, so a value outside the three enum members does nothing.
		switch(typeContinue)
		{
			case enum_continue.EVOLVE:
			scriptNextStepInventoryAndShopManager.onClickButtonContinueEvolve();
			break;
			case enum_continue.FOUNTAIN:
			scriptNextStepInventoryAndShopManager.onClickButtonContinueFountain();
			break;
			case enum_continue.CAPTURE:
			scriptNextStepInventoryAndShopManager.onClickButtonContinueCapture();
			break;
		}
	}
}
