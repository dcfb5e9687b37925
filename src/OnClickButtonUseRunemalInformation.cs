/*
 * After the disabled check and animation, passes canUse, the object type, the subtype and the
 * shared userRunemalId to the inventory and shop manager.
 */
using UnityEngine;
using System.Collections;

public class OnClickButtonUseRunemalInformation : MonoBehaviour
{
	public ButtonAnimation scriptButtonAnimation;
	public bool canUse;
	public Runemals_object.enum_type_object type;
	public int subtype;
	/// <summary>
	/// Static, so every instance shares one value and it is set through the class, not per button.
	/// </summary>
	public static int userRunemalId;
	public NextStepInventoryAndShopManager scriptNextStepInventoryAndShopManager;
	public SetEnabledButton scriptSetEnabledButton;
	
	private void Awake()
	{
		// Awake replaces any inspector value with the SetEnabledButton on this same GameObject,
		// which OnClick reads.
		scriptSetEnabledButton = GetComponent<SetEnabledButton>();
	}
	
	private IEnumerator OnClick()
	{
		if(scriptSetEnabledButton.disabled)
		{
			Singleton<AudioManager>.Instance.playSFX ("error");
		}
		else
		{
			yield return StartCoroutine (scriptButtonAnimation.play ());
			
			scriptNextStepInventoryAndShopManager.onClickButtonUseRunemalInformation(canUse, type, subtype, userRunemalId);
		}
	}
}
