/*
 * Advances the tutorial when it is at the first-offer step, then always passes the offer click to
 * the inventory and shop manager, with no button animation.
 */
using UnityEngine;

public class OnClickButtonOffer : MonoBehaviour
{
	public NextStepInventoryAndShopManager scriptNextStepInventoryAndShopManager;
	public TutorialBase scriptTutorialBase;

	private void OnClick()
	{
		if (Singleton<User>.Instance.Tutorial_step == User.Tutorial_step_enum.FIRST_OFFER) {
			scriptTutorialBase.nextStep ();
		} 
		scriptNextStepInventoryAndShopManager.onClickButtonOffer ();
	}
}
