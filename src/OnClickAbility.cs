/*
 * Handles taps on one ability button of the team runemal whose turn it is. The tutorial state
 * filters each click first: it may allow it, or refuse it with a hint pop-up or an error sound. An
 * allowed click reaches clickAbility, which toggles the ability through StateChooseAbilities and
 * updates sprites, sounds and the dimming of targets. Pressing shows ability details, and
 * releasing restores the chosen ability's details or the runemal's motto.
 */
using UnityEngine;
using System.Collections;

public class OnClickAbility : MonoBehaviour {	
	public Tutorial scriptTutorial;
	public StateChooseAbilities stateChooseAbilities;
	public VisualTeamRunemal visualTeamRunemal;
	public VisualEnemiesRunemal visualEnemiesRunemal;
	public GameObject buttonConfirmChoosedAbilities;
	public CoverTargetablesRunemalsManager scriptCoverTargetablesRunemalsManager;
	
	private int index;
	
	void Awake(){
		// The parent object must be named with this button's ability index, such as "2", or
		// int.Parse throws.
		index = int.Parse(transform.parent.name);
	}
	
	void OnClick(){
		if(scriptTutorial.stateTutorial == Tutorial.StatesTutorial.hasToClickTutorialTextNextCombat){
			// In this tutorial step only a clickable ability against enemies that is not BLIND is
			// accepted. Any other clickable ability restarts the tutorial_11 hint pop-up.
			if(stateChooseAbilities.clickableAbility[index]){
				Ability ability = Singleton<User>.Instance.Team[stateChooseAbilities.indexActiveRunemal].Abilities[index];
				if(stateChooseAbilities.clickableAbility[index] && ability.abilityAgainstEnemies() && ability.Type_ability != Ability.enum_type_ability.BLIND)
					clickAbility();
				else{
					scriptTutorial.notShowTutorialTextPopUp();
					scriptTutorial.StopCoroutine("coroutinShowTutorialTextPopUp");
					scriptTutorial.showTutorialTextPopUp();
					scriptTutorial.StartCoroutine("coroutinShowTutorialTextPopUp","tutorial_11");
				}
			}
			else
				Singleton<AudioManager>.Instance.playSFX("error");
		}
		else if(scriptTutorial.stateTutorial == Tutorial.StatesTutorial.hasToClickAbilityTopDaeva && stateChooseAbilities.indexActiveRunemal == 1){
			clickAbility();
			scriptTutorial.clickedAbilityTopDaeva();
		}
		else if(scriptTutorial.stateTutorial == Tutorial.StatesTutorial.clickedAbilityTopDaeva && stateChooseAbilities.indexActiveRunemal == 1){
			// Only the active runemal's last ability is accepted here; with four abilities that is
			// index 3.
			if(index == Singleton<User>.Instance.Team[1].Abilities.Length - 1)
				clickAbility();
			else{
				scriptTutorial.notShowTutorialTextPopUp();
				scriptTutorial.StopCoroutine("coroutinShowTutorialTextPopUp");
				scriptTutorial.showTutorialTextPopUp();
				scriptTutorial.StartCoroutine("coroutinShowTutorialTextPopUp","tutorial_17");
			}
		}
		else{
			// The tutorial click is reported before clickability is checked, so the step advances
			// even when the ability is not clickable.
			if(scriptTutorial.stateTutorial == Tutorial.StatesTutorial.hasToClickAbilityAttack)
				scriptTutorial.clickedAbilityAttack();																									
			if(stateChooseAbilities.clickableAbility[index])
				clickAbility();				
			else
				Singleton<AudioManager>.Instance.playSFX("error");
		}
	}
	
	void clickAbility(){
		Singleton<AudioManager>.Instance.playSFXLocal("click_menu");
		
		bool deselectedTarget = false;
		bool selectedTarget = false;
		
		StartCoroutine(animationClick());
		
		// Depths raised for an earlier selection are restored before the selection changes.
		scriptCoverTargetablesRunemalsManager.widgetsDefaultDepth();
		
		// A previous choice exists for the active runemal, so its sprite is reset, the confirm
		// button and tick are turned off, and its targets are dropped.
		if(stateChooseAbilities.indexChoosedAbility[stateChooseAbilities.indexActiveRunemal] != -1){
			stateChooseAbilities.disableButtonConfirmChoosedAbilities();
			visualTeamRunemal.setActiveTick(false);
			visualTeamRunemal.changeSpriteAbility(stateChooseAbilities.indexChoosedAbility[stateChooseAbilities.indexActiveRunemal],0);
			deselectedTarget = stateChooseAbilities.deselectTargets();
		}
		
		bool decideAbility = false;
		// Clicking the chosen ability again clears the choice to -1. Clicking another ability
		// selects it, and chooseAbility reports whether targets were selected at once.
		if(stateChooseAbilities.indexChoosedAbility[stateChooseAbilities.indexActiveRunemal] == index){
			stateChooseAbilities.chooseAbility(-1);
			decideAbility = true;
		}
		else{
			visualTeamRunemal.changeSpriteAbility(index,1);
			selectedTarget = stateChooseAbilities.chooseAbility(index);
		}
		
		// A sound plays only when earlier targets were dropped: the select sound if the new choice
		// got targets, otherwise the remove sound.
		if(deselectedTarget)
			if(selectedTarget)
				Singleton<AudioManager>.Instance.playSFX("seleccionar_target_ataque");
			else
				Singleton<AudioManager>.Instance.playSFX("target_remove");
		
		// When nothing was selected and the ability was not just cleared, the side the ability
		// aims at is darkened: the enemies for an ability against enemies, otherwise the team.
		if( !selectedTarget && !decideAbility){
			scriptCoverTargetablesRunemalsManager.widgetsDefaultDepth();
			if(Singleton<User>.Instance.Team[stateChooseAbilities.indexActiveRunemal].Abilities[index].abilityAgainstEnemies())
				visualEnemiesRunemal.oscurecer();
			else
				visualTeamRunemal.oscurecer();
		}
	}
	
	void OnPress(bool isPressed){
		if(isPressed){
			// Details show only for an ability that exists at this index and is not the current
			// choice.
			if(index < Singleton<User>.Instance.Team[stateChooseAbilities.indexActiveRunemal].Abilities.Length)
				if(index != stateChooseAbilities.indexChoosedAbility[stateChooseAbilities.indexActiveRunemal])
					visualTeamRunemal.showChoosedAbilityInformation(Singleton<User>.Instance.Team[stateChooseAbilities.indexActiveRunemal].Abilities[index]);
		}
		else
			StartCoroutine(waitForOnClick());
	}
	
	IEnumerator waitForOnClick(){
		// Waits until the game is unpaused, plus one frame, before reading the choice.
		yield return StartCoroutine(Singleton<PauseCoroutine>.Instance.yieldForPause());
		
		if(stateChooseAbilities.indexChoosedAbility[stateChooseAbilities.indexActiveRunemal] == -1)
			visualTeamRunemal.hideChoosedAbilityInformationAndShowMotto(Singleton<LocaleManager>.Instance.getString(Singleton<User>.Instance.Team[stateChooseAbilities.indexActiveRunemal].Description));
		else if(index != stateChooseAbilities.indexChoosedAbility[stateChooseAbilities.indexActiveRunemal])
			visualTeamRunemal.showChoosedAbilityInformation(Singleton<User>.Instance.Team[stateChooseAbilities.indexActiveRunemal].Abilities[stateChooseAbilities.indexChoosedAbility[stateChooseAbilities.indexActiveRunemal]]);
	}
	
	IEnumerator animationClick (){		
		float scale = 1.0f;
		float maxScale = 1.05f;
		// A click during a running animation finds the scale above 1; it still ends at 1.
		float originalScale = Mathf.Min(transform.localScale.x, 1.0f);
		
		float speed = 1.0f;
		
		// Scales up to 1.05 and then back to the original x scale. The loops stop at a scale of
		// 1.0, so this assumes the original scale is at most 1.
		while(scale < maxScale){
			// Moves at 1 unit per second, so the 0.05 rise and the fall each take about 0.05
			// seconds.
			scale = Mathf.MoveTowards(scale,maxScale,speed * Time.deltaTime);
			transform.localScale = new Vector3(scale,scale,1.0f);
			
			yield return StartCoroutine(Singleton<PauseCoroutine>.Instance.yieldForPause());
		}
		
		scale = maxScale;
		transform.localScale = new Vector3(scale,scale,1.0f);
		
		while(scale > 1.0f){
			scale = Mathf.MoveTowards(scale,originalScale,speed * Time.deltaTime);
			transform.localScale = new Vector3(scale,scale,1.0f);
			
			yield return StartCoroutine(Singleton<PauseCoroutine>.Instance.yieldForPause());
		}
		
		scale = originalScale;
		transform.localScale = new Vector3(scale,scale,1.0f);
	}
}
