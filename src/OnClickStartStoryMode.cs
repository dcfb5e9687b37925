/*
 * Starts story mode from a button. If the button is disabled, it only plays the error sound.
 */
using UnityEngine;
using System.Collections;

public class OnClickStartStoryMode : MonoBehaviour
{
	public ButtonAnimation scriptButtonAnimation;
	public StoryModeScreenManager scriptStoryModeScreenManager;
	public SetEnabledButton scriptSetEnabledButton;
	public NextStepInventoryAndShopManager scriptNextStepInventoryAndShopManager;

	private IEnumerator OnClick ()
	{
		if (scriptSetEnabledButton.disabled)
		{
			Singleton<AudioManager>.Instance.playSFX("error");
		}
		else
		{
			yield return StartCoroutine(scriptButtonAnimation.play());

			// After the animation, the story starts when the user's energy covers the energy
			// requirement of the first quest. Otherwise a popup asks the user to confirm using
			// energy. Only quest 0 is checked.
			if (Singleton<User>.Instance.Energy >= Singleton<Quests>.Instance.Array_quests[0].Requirements.Energy)
			{
				scriptStoryModeScreenManager.startStory();
			}
			else
			{
	            scriptNextStepInventoryAndShopManager.configurePopUpToConfirmUseEnergy();
			}
		}
	}
}
