/*
 * Ends the ability-choosing step when confirm is clicked. It waits for the confirm button's
 * disabling coroutine and clears the choosing visuals and colliders. It then sets the combat state
 * to showAnimations, activates the animations object, and hides itself and its parent.
 */
using UnityEngine;
using System.Collections;

public class OnClickConfirmAbilities : MonoBehaviour {	
	public Tutorial scriptTutorial;
	public StateChooseAbilities stateChooseAbilities;
	public GameObject stateShowAnimations;
	public VisualTeamRunemal visualTeamRunemal;
	public VisualCombat visualCombat;
	public CombatData combatData;
	
	IEnumerator OnClick() {
		Singleton<AudioManager>.Instance.playSFXLocal("click_menu");
		if(scriptTutorial.stateTutorial == Tutorial.StatesTutorial.hasToClickButtonConfirmChoosedAbilities)
			scriptTutorial.clickedButtonConfirmChoosedAbilities();
		
		yield return StartCoroutine(stateChooseAbilities.disableButtonConfirmChoosedAbilitiesCoroutine());
		visualTeamRunemal.resetVisualInformationStateChooseAbilities();
		stateChooseAbilities.setEnabledAbilitiesAndRunemalsColliders(false);
		
		CombatData.state = CombatData.StatesCombat.showAnimations;
		stateShowAnimations.SetActive(true);
		gameObject.SetActive(false);
		transform.parent.gameObject.SetActive(false);
	}
}
