/*
 * After the animation, asks the inventory and shop manager to show the shop items of the object
 * type set on this button.
 */
using UnityEngine;
using System.Collections;

public class OnClickButtonShowGroupOfShopItems : MonoBehaviour
{
	public ButtonAnimation scriptButtonAnimation;
	public Runemals_object.enum_type_object type;
	public NextStepInventoryAndShopManager scriptNextStepInventoryAndShopManager;

	private IEnumerator OnClick()
	{
		yield return StartCoroutine (scriptButtonAnimation.play ());

		scriptNextStepInventoryAndShopManager.onClickButtonShowGroupOfShopItems (type);
	}
}
