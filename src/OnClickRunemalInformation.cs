/*
 * On click, plays the menu sound, advances the tutorial if it is waiting for this click, and opens
 * the information card for the active team runemal.
 */
using UnityEngine;

public class OnClickRunemalInformation : MonoBehaviour {	
	public Tutorial scriptTutorial;
	public StateChooseAbilities stateChooseAbilities;
	public UITexture textureRunemalAbilitiesInformation;
	public GameObject gameObjectRunemalInformationCard;
	public RunemalInformationCard scriptRunemalInformationCard;
	
	void OnClick () {
		Singleton<AudioManager>.Instance.playSFXLocal("click_menu");
		
		if(scriptTutorial.stateTutorial == Tutorial.StatesTutorial.hasToClickRunemalImageToSeeRunemalInformation)
			scriptTutorial.clickedRunemalImageToSeeRunemalInformation();
		
		gameObjectRunemalInformationCard.SetActive(true);
				
		// The card is looked up by the runemal's User_runemal_id, passed as a string.
		scriptRunemalInformationCard.setCard(Singleton<User>.Instance.Team[stateChooseAbilities.indexActiveRunemal].User_runemal_id.ToString());
	}
}
