/*
 * Clicking plays the menu sound and moves the linked tutorial forward one step.
 */
using UnityEngine;

public class OnClickTutorialTextOutCombat : MonoBehaviour
{
	public TutorialBase scriptTutorialBase;
	
	void OnClick()
	{
		Singleton<AudioManager>.Instance.playSFXLocal("click_menu");
		scriptTutorialBase.nextStep();
	}
}
