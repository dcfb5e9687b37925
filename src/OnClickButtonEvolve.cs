/*
 * Starts an evolution for the runemal keyed by this GameObject's name, once the disabled check and
 * button animation are done. A runemal with HP above zero goes to the inventory and shop manager.
 * One at zero HP instead opens a pop-up that names it.
 */
using UnityEngine;
using System.Collections;

public class OnClickButtonEvolve : MonoBehaviour
{
	public ButtonAnimation scriptButtonAnimation;
	public NextStepInventoryAndShopManager scriptNextStepInventoryAndShopManager;
	public GameObject currentGameObject;
	public GameObject gameObjectPopUpEvolveDeadRunemal;
	public UILabel labelPopUpEvolveDeadRunemal;
	public OnClickButtonLoadLevelEditTeam scriptOnClickButtonLoadLevelEditTeam;
	public UILabel[] labelsButtonLoadLevel;
	public OnClickButtonCancel scriptOnClickButtonCancel;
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
			
			// The GameObject name serves as the dictionary key and, once parsed, as the integer
			// id. It must therefore be a numeric string that exists in the runemals dictionary.
			if(Singleton<Runemals>.Instance.Dictionary_runemals [name].Hp > 0)
			{
				scriptNextStepInventoryAndShopManager.onClickButtonEvolve (int.Parse (name));
			}
			else
			{
				configurePopUpEvolveDeadRunemal();
			}
		}
	}

	public void configurePopUpEvolveDeadRunemal()
	{
		gameObjectPopUpEvolveDeadRunemal.SetActive (true);

		string text = Singleton<LocaleManager>.Instance.getString ("evolving_dead_runemal");

		// Puts the runemal's name in place of the [name] placeholder in the localized message.
		text = text.Replace ("[name]", Singleton<Runemals>.Instance.Dictionary_runemals[name].Name);

		labelPopUpEvolveDeadRunemal.text = text;
	}
}
