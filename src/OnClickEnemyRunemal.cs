/*
 * Toggles an enemy runemal as a target of the active team runemal's chosen ability when it is
 * clicked during the choose-abilities state. A click on a stealthed enemy, or while the active
 * runemal has an attracted target, only writes a log line. Otherwise the enemy fills the first
 * free slot of the runemal's target array, where -1 marks a free slot, and a full array completes
 * the selection. Clicking an already selected enemy frees its slot, unless the ability picks
 * targets automatically.
 */
using UnityEngine;
using System;

public class OnClickEnemyRunemal : MonoBehaviour {
	public Tutorial scriptTutorial;
	public StateChooseAbilities stateChooseAbilities;
	private VisualEnemiesRunemal visualEnemiesRunemal;
	private int index;
	
	public GameObject buttonConfirmChoosedAbilities;
	
	void Awake(){
		// The object three levels up is named with the enemy index, and its parent holds
		// VisualEnemiesRunemal.
		Transform transformVisualEnemiesRunemal = transform.parent.parent.parent;
		
		visualEnemiesRunemal = transformVisualEnemiesRunemal.parent.GetComponent<VisualEnemiesRunemal>();
		index = int.Parse(transformVisualEnemiesRunemal.name);
	}
	
	void OnClick(){
		if(CombatData.state == CombatData.StatesCombat.chooseAbilities){
			if(scriptTutorial.stateTutorial == Tutorial.StatesTutorial.hasToClickTarget)
				scriptTutorial.clickedTarget();
			
			if(Singleton<Current_quest>.Instance.Quest.Combat.Enemies[index].States.Contains(Runemal.enum_type_state.STEALTH))
				Debug.Log(" SE CLICKO EN UN ENEMIGO CON STEALTH ");
			else if(stateChooseAbilities.indexAttractedTarget[stateChooseAbilities.indexActiveRunemal] != -1)
				Debug.Log(" SE CLICKO EN UN ENEMIGO cuando el del team estaba attrack ");
			else if(stateChooseAbilities.state == StateChooseAbilities.State.choosedAbilityWithoutSelectEnemiesTargets ||
				(stateChooseAbilities.state == StateChooseAbilities.State.choosedAbilityAndSelectedTargets && Singleton<User>.Instance.Team[stateChooseAbilities.indexActiveRunemal].Abilities[stateChooseAbilities.indexChoosedAbility[stateChooseAbilities.indexActiveRunemal]].abilityAgainstEnemies())){
				// With two slots, {-1,-1} becomes {2,-1} after a click on enemy 2, then {2,0}
				// after enemy 0, which completes the selection. When every slot is full, a click
				// on an unselected enemy changes nothing.
				int indexRepeated = Array.FindIndex(stateChooseAbilities.indexSelectedTargets[stateChooseAbilities.indexActiveRunemal],x => x == index);
				if(indexRepeated == -1){	
					int indexFreeSlot = Array.FindIndex(stateChooseAbilities.indexSelectedTargets[stateChooseAbilities.indexActiveRunemal],x => x == -1);
					if(indexFreeSlot != -1){
						visualEnemiesRunemal.setEnemyRunemalAsSelected(index,true);
						stateChooseAbilities.indexSelectedTargets[stateChooseAbilities.indexActiveRunemal][indexFreeSlot] = index;
						if(Array.FindIndex(stateChooseAbilities.indexSelectedTargets[stateChooseAbilities.indexActiveRunemal],x => x == -1) == -1)
							stateChooseAbilities.completedTargetSelection();
					}
				}
				else if(!Singleton<User>.Instance.Team[stateChooseAbilities.indexActiveRunemal].Abilities[stateChooseAbilities.indexChoosedAbility[stateChooseAbilities.indexActiveRunemal]].abilityWithAutomaticSelectionOfTargets()){
					// Removing a target returns to the state without targets and disables the
					// confirm button.
					stateChooseAbilities.disableButtonConfirmChoosedAbilities();
					stateChooseAbilities.state = StateChooseAbilities.State.choosedAbilityWithoutSelectEnemiesTargets;
					stateChooseAbilities.indexSelectedTargets[stateChooseAbilities.indexActiveRunemal][indexRepeated] = -1;
					visualEnemiesRunemal.setEnemyRunemalAsSelected(index,false);
				}
			}
		}
	}
}
