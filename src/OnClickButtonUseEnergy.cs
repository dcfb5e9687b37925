/*
 * When canUse is set, uses energy through the inventory and shop manager. Otherwise it opens the
 * energy potion shop group and hides the confirm-use-energy pop-up.
 */
using UnityEngine;
using System.Collections;

public class OnClickButtonUseEnergy : MonoBehaviour
{
	public ButtonAnimation scriptButtonAnimation;
	public NextStepInventoryAndShopManager scriptNextStepInventoryAndShopManager;
	public bool canUse;

	private IEnumerator OnClick()
	{
		yield return StartCoroutine (scriptButtonAnimation.play ());

		if(canUse)
		{
			scriptNextStepInventoryAndShopManager.onClickButtonUseEnergy ();
		}
		else
		{
			scriptNextStepInventoryAndShopManager.onClickButtonShowGroupOfShopItems(Runemals_object.enum_type_object.ENERGY_POTION);
			scriptNextStepInventoryAndShopManager.gameObjectPopUpToConfirmUseEnergy.SetActive(false);
		}
	}
}
