/*
 * Sells the runemal whose integer id is this GameObject's name, after the disabled check and
 * animation; a disabled button only plays the error sound.
 */
using UnityEngine;
using System.Collections;

public class OnClickButtonSellRunemal : MonoBehaviour
{
	public ButtonAnimation scriptButtonAnimation;
	public NextStepInventoryAndShopManager scriptNextStepInventoryAndShopManager;
	public SetEnabledButton scriptSetEnabledButton;

	private IEnumerator OnClick ()
	{
		if(scriptSetEnabledButton.disabled)
		{
			Singleton<AudioManager>.Instance.playSFX ("error");
		}
		else
		{
			yield return StartCoroutine (scriptButtonAnimation.play ());

			scriptNextStepInventoryAndShopManager.onClickButtonSell (int.Parse (name));
		}
	}
}
