/*
 * Drives the player's phase of choosing abilities and targets in a combat turn. OnEnable resets
 * the arrays kept per team slot and activates the first member able to act; if none can, it goes
 * straight to the confirm button. chooseAbility records the active member's ability, sizes its
 * target array and either fills the targets itself or sets a state so that click handlers fill
 * them. completedTargetSelection then settles energy, shows the targets and moves on to the next
 * member without an ability. Once no such member remains, the state becomes
 * choosedAbilityAndSelectedTargets and the confirm button animates in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class StateChooseAbilities : MonoBehaviour 
{
	public enum State { notChoosedAbility, choosedAbilityWithoutSelectEnemiesTargets, choosedAbilityWithoutSelectTeamTargets, choosedAbilityAndSelectedTargets }
	
	public Tutorial scriptTutorial;
	public GameObject dustSelectSkill;
	public GameObject puzzle;
	public GameObject gate;

	public SphereCollider sphereColliderButtonConfirmChoosedAbilities;
	/// <summary>
	/// Team slot currently choosing. OnEnable sets it to -1 so that the first activation skips the
	/// switch animation.
	/// </summary>
	public int indexActiveRunemal;

	public VisualCombat visualCombat;
	public VisualTeamRunemal visualTeamRunemal;
	public BoxCollider[] teamRunemalsColliders;
	
	public VisualEnemiesRunemal visualEnemiesRunemal;
	public BoxCollider[] enemiesRunemalsColliders;

	public BoxCollider[] abilitiesColliders;

	public BoxCollider runemalAbilitiesInformationCollider;
	public BoxCollider legendCollider;
	
	public State state;

	public bool[] clickableAbility;

	/// <summary>
	/// Ability already charged per team slot, -1 for none. calculateEnergy refunds this cost before
	/// charging the new choice, so choosing again never charges twice.
	/// </summary>
	public int[] indexPreviouslyChoosedAbility;
	/// <summary>
	/// Chosen ability per team slot, -1 for none. setActiveNextRunemal passes over members whose
	/// entry is not -1.
	/// </summary>
	public int[] indexChoosedAbility;

	/// <summary>
	/// Per team slot, an enemy index that chooseAbility uses as the only target for abilities
	/// against enemies, or -1 when there is none.
	/// </summary>
	public int[] indexAttractedTarget;
	
	/// <summary>
	/// Chosen targets per team slot, as indices into the enemy list or the team. -1 marks an empty
	/// slot, and a null entry means no ability was chosen since OnEnable.
	/// </summary>
	public int[][] indexSelectedTargets;

	public CoverTargetablesRunemalsManager scriptCoverTargetablesRunemalsManager;
	
	void Awake () 
	{
		// Sized from the team count when the object loads, with every member starting without a
		// forced target.
		indexAttractedTarget = new int[Singleton<User>.Instance.Team.Count];

		for (int i = 0; i < Singleton<User>.Instance.Team.Count; i++) {
			indexAttractedTarget[i] = -1;
		}
	}

	void OnEnable()
	{
		// A member can act only if it is alive and has no state that blocks choosing; if no member
		// can, the else branch shows the confirm button directly.
		bool runemalCanChooseAbility = false;

		foreach (Runemal auxRunemal in Singleton<User>.Instance.Team) {
			if (auxRunemal.Hp > 0 && !Runemal.statesContainsStateCantChooseAbility(auxRunemal.States)) {
				runemalCanChooseAbility = true;
			}
		}

		if (runemalCanChooseAbility) {
			this.dustSelectSkill.SetActive(true);
			this.setEnabledAbilitiesAndRunemalsColliders(true);

			// Must be -1 before the loop below, so that setActiveRunemal takes the immediate path
			// for the first member.
			this.indexActiveRunemal = -1;

			this.puzzle.SetActive(false);
			this.gate.SetActive(false);

			this.indexPreviouslyChoosedAbility = new int[Singleton<User>.Instance.Team.Count];
			this.indexChoosedAbility = new int[Singleton<User>.Instance.Team.Count];

			for (int i = 0; i < Singleton<User>.Instance.Team.Count; i++) {
				this.indexPreviouslyChoosedAbility[i] = -1;
				this.indexChoosedAbility[i] = -1;
			}

			// All entries start null, so auxSetActiveRunemal treats every member as not having
			// chosen yet.
			this.indexSelectedTargets = new int[Singleton<User>.Instance.Team.Count][];

			bool foundNewRunemalActive = false;

			// The flag makes only the first able member active; later matches are ignored.
			for (int i = 0; i < Singleton<User>.Instance.Team.Count; i++) {
				if (Singleton<User>.Instance.Team[i].Hp > 0 && !foundNewRunemalActive && !Runemal.statesContainsStateCantChooseAbility(Singleton<User>.Instance.Team[i].States)) {
					this.setActiveRunemal(i, false);
					foundNewRunemalActive = true;
				}
			}

			this.state = State.notChoosedAbility;

			if (this.scriptTutorial.stateTutorial == Tutorial.StatesTutorial.hasToClickAbilityAttack) {
				this.scriptTutorial.hasToClickAbilityAttack();
			} else if (this.scriptTutorial.stateTutorial == Tutorial.StatesTutorial.hasToClickTutorialTextRunemalInformationCard) {
				this.scriptTutorial.hasToClickTutorialTextRunemalInformationCard();
			}
		} else {
			StartCoroutine(callAnimationButtonConfirmChoosedAbilities());
		}
	}
	
	/// <summary>
	/// Does nothing if index is already active. The first activation is immediate; later ones run a
	/// coroutine that locks the colliders while switching. isAutomatic adds a fade of the current
	/// sprite first and is passed as true by setActiveNextRunemal.
	/// </summary>
	public void setActiveRunemal(int index, bool isAutomatic)
	{
		if (this.indexActiveRunemal != index)
        {
			if (this.indexActiveRunemal == -1) {
				this.auxSetActiveRunemal(index);
			} else {
				StartCoroutine(this.auxSetActiveRunemalWithAnimation(index, isAutomatic));
            }
        }
	}

	private IEnumerator auxSetActiveRunemalWithAnimation(int index, bool isAutomatic)
	{
		// Input stays off for the whole switch, so no click can change the selection halfway;
		// auxSetActiveRunemal runs before it is turned back on.
		this.setEnabledAbilitiesAndRunemalsColliders(false);

		if (isAutomatic) {
			yield return StartCoroutine(visualTeamRunemal.decreaseAlphaFromSpriteActiveRunemal());
		}

		Singleton<AudioManager>.Instance.playSFX("c_runemal");

		this.auxSetActiveRunemal(index);

		this.setEnabledAbilitiesAndRunemalsColliders(true);

		if (this.scriptTutorial.stateTutorial == Tutorial.StatesTutorial.hasToClickAbilityTopDaeva && index == 1) {
            this.scriptTutorial.hasToClickAbilityTopDaeva();
        }
	}

	/// <summary>
	/// Toggles input on the abilities, the team slots, the living enemies and both information
	/// panels. Colliders of dead enemies are skipped, so turning input back on leaves them off.
	/// teamRunemalsColliders and enemiesRunemalsColliders are read by team and enemy index.
	/// </summary>
	public void setEnabledAbilitiesAndRunemalsColliders(bool value)
	{
		for (int i = 0; i < this.abilitiesColliders.Length; i++) {
			this.abilitiesColliders[i].enabled = value;
		}

		for (int i = 0; i < Singleton<User>.Instance.Team.Count; i++) {
			this.teamRunemalsColliders[i].enabled = value;
		}
			
		for (int i = 0; i < Singleton<Current_quest>.Instance.Quest.Combat.Enemies.Count; i++) {
			if (Singleton<Current_quest>.Instance.Quest.Combat.Enemies[i].Hp > 0) {
				this.enemiesRunemalsColliders[i].enabled = value;
			}
		}

		this.runemalAbilitiesInformationCollider.enabled = value;
		this.legendCollider.enabled = value;
	}

	/// <summary>
	/// Restores the new member's state from its target array: with no -1 left it is
	/// choosedAbilityAndSelectedTargets, otherwise, or when the array is null, notChoosedAbility.
	/// E.g. targets [0, -1] give notChoosedAbility.
	/// </summary>
	private void auxSetActiveRunemal(int index)
	{
		this.visualTeamRunemal.hideSelectedTargetsAndChoosedAbilityInformation(Singleton<LocaleManager>.Instance.getString(Singleton<User>.Instance.Team[index].Description));

		this.indexActiveRunemal = index;

		if (this.indexSelectedTargets[this.indexActiveRunemal] != null) {
			if (Array.FindIndex(this.indexSelectedTargets[this.indexActiveRunemal], x => x == -1) == -1) {
				this.state = State.choosedAbilityAndSelectedTargets;
			} else {
				this.state = State.notChoosedAbility;
            }   
        } else {
			this.state = State.notChoosedAbility;
		}

		this.visualTeamRunemal.showRunemalInformation(index);
	}

	/// <summary>
	/// Searches forward from the active slot, then wraps to search from slot 0 up to the active
	/// slot, for a living, unblocked member with no ability. E.g. with four members, slot 2 active
	/// and only slot 0 open, the first loop checks slot 3 and the second finds slot 0.
	/// </summary>
	private void setActiveNextRunemal()
	{
		int indexTeam = this.indexActiveRunemal + 1;
		bool foundNewRunemalActive = false;

		while (indexTeam < Singleton<User>.Instance.Team.Count && !foundNewRunemalActive) {
			if (Singleton<User>.Instance.Team[indexTeam].Hp > 0 && this.indexChoosedAbility[indexTeam] == -1 && !Runemal.statesContainsStateCantChooseAbility(Singleton<User>.Instance.Team[indexTeam].States)) {
				foundNewRunemalActive = true;
				this.setActiveRunemal(indexTeam, true);
			} else {
				indexTeam++;
			}
		}

		if (!foundNewRunemalActive) {
			indexTeam = 0;
			
			while (indexTeam < this.indexActiveRunemal && !foundNewRunemalActive) {
				if (Singleton<User>.Instance.Team[indexTeam].Hp > 0 && this.indexChoosedAbility[indexTeam] == -1 && !Runemal.statesContainsStateCantChooseAbility(Singleton<User>.Instance.Team[indexTeam].States)) {
					foundNewRunemalActive = true;
					this.setActiveRunemal(indexTeam, true);
				} else {
					indexTeam++;
				}
			}
		}

		// Every member able to act has chosen, so the tick is shown and the confirm button
		// animates in.
		if (!foundNewRunemalActive) {
			this.state = State.choosedAbilityAndSelectedTargets;

			this.visualTeamRunemal.setActiveTick(true);

			StartCoroutine(callAnimationButtonConfirmChoosedAbilities());
		} else {
			// Set here because the animated switch calls auxSetActiveRunemal only after the fade
			// has finished.
			this.state = State.notChoosedAbility;
        }
	}

	/// <summary>
	/// The collider is enabled only once the button animation ends, so the button can't be pressed
	/// while it is still animating.
	/// </summary>
	private IEnumerator callAnimationButtonConfirmChoosedAbilities()
	{
		yield return StartCoroutine(this.visualCombat.animationButtonConfirmChoosedAbilities());
		this.sphereColliderButtonConfirmChoosedAbilities.enabled = true;
	}

	public void disableButtonConfirmChoosedAbilities()
	{
		StartCoroutine(this.visualCombat.returnToDefaultValuesButtonConfirmChoosedAbilities(true));
		this.sphereColliderButtonConfirmChoosedAbilities.enabled = false;
	}

	/// <summary>
	/// Same as disableButtonConfirmChoosedAbilities, except the caller can wait for the visual
	/// reset before the collider is turned off.
	/// </summary>
	public IEnumerator disableButtonConfirmChoosedAbilitiesCoroutine()
	{
		yield return StartCoroutine(this.visualCombat.returnToDefaultValuesButtonConfirmChoosedAbilities(false));
		this.sphereColliderButtonConfirmChoosedAbilities.enabled = false;
	}
	
	/// <summary>
	/// Returns true when every target was filled without further clicks. -1 clears the choice,
	/// drops the target array and refunds the energy. If the member has a forced target and the
	/// ability is against enemies, that enemy becomes the only target. Otherwise automatic
	/// abilities, or cases where all targetable units fit the array, fill the targets at once; if
	/// not, the state waits for clicks on enemies or on the team.
	/// </summary>
	public bool chooseAbility(int abilityIndex)
	{
		bool isSelectedAllTargets = false;
		
		this.indexChoosedAbility[this.indexActiveRunemal] = abilityIndex;

		if (abilityIndex == -1) {
			this.state = State.notChoosedAbility;
			this.indexSelectedTargets[this.indexActiveRunemal] = null;
			this.calculateEnergy();
		} else {
			Ability choosedAbility = Singleton<User>.Instance.Team[this.indexActiveRunemal].Abilities[abilityIndex];

			if (this.indexAttractedTarget[this.indexActiveRunemal] != -1 && choosedAbility.abilityAgainstEnemies()) {
				this.indexSelectedTargets[this.indexActiveRunemal] = new int[1];
				this.indexSelectedTargets[this.indexActiveRunemal][0] = this.indexAttractedTarget[this.indexActiveRunemal];

				this.completedTargetSelection();

				isSelectedAllTargets = true;
			} else {
				// getNumberOfTargets caps the length at the number of targets that exist, and
				// every slot starts as -1 for the click handlers.
				this.indexSelectedTargets[this.indexActiveRunemal] = new int[this.getNumberOfTargets(choosedAbility)];
				
				for (int i = 0; i < this.indexSelectedTargets[this.indexActiveRunemal].Length; i++) {
					this.indexSelectedTargets[this.indexActiveRunemal][i] = -1;
				}
				
				if (choosedAbility.abilityWithAutomaticSelectionOfTargets()) {
					isSelectedAllTargets = true;
					this.selectAllTargetsTargeteables(choosedAbility);
				} else {
					int countTargeteablesTargets = this.countTargeteablesTargets(choosedAbility);
					
					if (choosedAbility.abilityAgainstEnemies()) {
											
						// E.g. a two-target ability with only two targetable enemies needs no
						// clicks, while with three enemies the player must pick.
						if (countTargeteablesTargets <= this.indexSelectedTargets[this.indexActiveRunemal].Length) {
							isSelectedAllTargets = true;
							this.selectAllTargetsTargeteables(choosedAbility);
						} else {
							this.state = State.choosedAbilityWithoutSelectEnemiesTargets;
						}
						
					} else {
					
						if (countTargeteablesTargets <= this.indexSelectedTargets[this.indexActiveRunemal].Length) {
							isSelectedAllTargets = true;
							this.selectAllTargetsTargeteables(choosedAbility);
						} else {
							this.state = State.choosedAbilityWithoutSelectTeamTargets;
						}

					}
				}
			}
		}

		return isSelectedAllTargets;
	}

	/// <summary>
	/// Abilities against enemies count living enemies that are not stealthed; all others count team
	/// members that pass the revive rule in isTargeteableRunemal.
	/// </summary>
	private int countTargeteablesTargets(Ability ability)
	{
		int numberTargeteablesTargets = 0;

		if (ability.abilityAgainstEnemies()) {
			for (int i = 0; i < Singleton<Current_quest>.Instance.Quest.Combat.Enemies.Count; i++) {
				if (this.isTargeteableEnemy(Singleton<Current_quest>.Instance.Quest.Combat.Enemies[i])) {
					numberTargeteablesTargets++;
				}
			}
		} else {

			for (int i = 0; i < Singleton<User>.Instance.Team.Count; i++) {
				if (this.isTargeteableRunemal(Singleton<User>.Instance.Team[i], ability)) {
					numberTargeteablesTargets++;
				}
			}
		}
		
		return numberTargeteablesTargets;
	}
	
	/// <summary>
	/// Writes the targetable indices in list order into the active member's target array. A myself
	/// ability writes only the active slot, into entry 0. It ends in completedTargetSelection,
	/// which moves on to the next member.
	/// </summary>
	private void selectAllTargetsTargeteables(Ability ability)
	{
		Singleton<AudioManager>.Instance.playSFX("seleccionar_target_ataque");
		
		int indexIndexSelectedTargets = 0;
		
		if (ability.abilityAgainstEnemies()) {
			for (int i = 0; i < Singleton<Current_quest>.Instance.Quest.Combat.Enemies.Count; i++) {
				if (this.isTargeteableEnemy(Singleton<Current_quest>.Instance.Quest.Combat.Enemies[i])) {
					this.indexSelectedTargets[this.indexActiveRunemal][indexIndexSelectedTargets] = i;
					indexIndexSelectedTargets++;
				}
			}
		} else if (ability.myselfAbility()) {
			this.indexSelectedTargets[this.indexActiveRunemal][0] = this.indexActiveRunemal;
		} else {
			for (int i = 0; i < Singleton<User>.Instance.Team.Count; i++) {
				if (this.isTargeteableRunemal(Singleton<User>.Instance.Team[i], ability)) {
					this.indexSelectedTargets[this.indexActiveRunemal][indexIndexSelectedTargets] = i;
					indexIndexSelectedTargets++;
				}
			}
		}
		
		this.completedTargetSelection();
	}

	private bool isTargeteableRunemal(Runemal runemal, Ability ability)
	{
		// Revive abilities target only fainted members (Hp at or below zero); all other abilities
		// target only living ones.
		return (ability.abilityForRevive() && runemal.Hp <= 0) || (!ability.abilityForRevive() && runemal.Hp > 0);
	}

	private bool isTargeteableEnemy(Enemy enemy)
	{
		// A stealthed enemy is skipped even when it has Hp left.
		return enemy.Hp > 0 && !enemy.States.Contains(Runemal.enum_type_state.STEALTH);
	}

	/// <summary>
	/// For Num_targets from 0 to 3, caps it at the number of targetable units, with 0 treated as 1.
	/// E.g. Num_targets 3 with two targetable enemies gives 2, and 0 with none gives 0. Any other
	/// Num_targets returns the full targetable count.
	/// </summary>
	public int getNumberOfTargets(Ability choosedAbility)
	{
		int countTargeteablesTargets = this.countTargeteablesTargets(choosedAbility);
		
		if (choosedAbility.Num_targets == 0 || choosedAbility.Num_targets == 1) {
			if (countTargeteablesTargets > 0) {
				return 1;
			} else {
				return 0;
			}
		} else if (choosedAbility.Num_targets == 2) {
			if (countTargeteablesTargets > 1) {
				return 2;
			} else if (countTargeteablesTargets > 0) {
				return 1;
			} else {
				return 0;
			}
		} else if (choosedAbility.Num_targets == 3) {
			if (countTargeteablesTargets > 2) {
				return 3;
			} else if (countTargeteablesTargets > 1) {
				return 2;
			} else if (countTargeteablesTargets > 0) {
				return 1;
			} else {
				return 0;
			}
        }
		
		return countTargeteablesTargets;
	}
	
	/// <summary>
	/// Energy is settled before the targets are shown and before moving on, because calculateEnergy
	/// reads indexActiveRunemal, which setActiveNextRunemal can change.
	/// </summary>
	public void completedTargetSelection()
	{
		StartCoroutine(waitAndwWidgetsDefaultDepth());

		this.calculateEnergy();

		this.visualTeamRunemal.showSelectedTargets();

		this.setActiveNextRunemal();
	}
	
	private IEnumerator waitAndwWidgetsDefaultDepth() 
	{
		yield return new WaitForSeconds(0.1f);

		this.scriptCoverTargetablesRunemalsManager.widgetsDefaultDepth();
	}

	/// <summary>
	/// Refunds the previously charged ability, charges the current one and records it as charged,
	/// so a second call with no change has no net effect. Rune slots with a non-zero cost are
	/// flagged only when the choice changed. E.g. switching from cost [1,0,0,0,0,0] to
	/// [0,2,0,0,0,0] flags slots 0 and 1.
	/// </summary>
	public void calculateEnergy()
	{
		bool[] changedEnergyValues = new bool[6];
		
		if (this.indexPreviouslyChoosedAbility[this.indexActiveRunemal] != -1) {
			int[] previouslyChoosedAbilityCost = Singleton<User>.Instance.Team[this.indexActiveRunemal].Abilities[this.indexPreviouslyChoosedAbility[this.indexActiveRunemal]].Cost.Array_runes;
			
			CombatData.addAllEnergy(previouslyChoosedAbilityCost);
			
			if (this.indexChoosedAbility[this.indexActiveRunemal] != this.indexPreviouslyChoosedAbility[this.indexActiveRunemal]) {
				for (int i = 0; i < previouslyChoosedAbilityCost.Length; i++) {
					if (previouslyChoosedAbilityCost[i] != 0) {
						changedEnergyValues[i] = true;
					}
				}
			}
		}

		if (this.indexChoosedAbility[this.indexActiveRunemal] != -1) {
			int[] choosedAbilityCost = Singleton<User>.Instance.Team[this.indexActiveRunemal].Abilities[this.indexChoosedAbility[this.indexActiveRunemal]].Cost.Array_runes;

			CombatData.subtractAllEnergy(choosedAbilityCost);
			
			if (this.indexChoosedAbility[this.indexActiveRunemal] != this.indexPreviouslyChoosedAbility[this.indexActiveRunemal]) {
				for (int i = 0; i < choosedAbilityCost.Length; i++) {
					if (choosedAbilityCost[i] != 0) {
						changedEnergyValues[i] = true;
					}
				}
			}
		}
		
		this.indexPreviouslyChoosedAbility[this.indexActiveRunemal] = this.indexChoosedAbility[this.indexActiveRunemal];
		
		this.visualCombat.showAllEnergy(changedEnergyValues);
	}
	/// <summary>
	/// Returns whether any target had been filled, then hides the markers and gives the member an
	/// empty target array. The ability choice and the energy are not changed.
	/// </summary>
	public bool deselectTargets()
	{
		bool containsAnyTarget = false;

		if (this.indexSelectedTargets[this.indexActiveRunemal].Length > 0) {
			if (Array.Exists(this.indexSelectedTargets[this.indexActiveRunemal], x => x != -1)) {
				containsAnyTarget = true;
			}
		}

		this.visualTeamRunemal.hideSelectedTargets();

		this.indexSelectedTargets[this.indexActiveRunemal] = new int[0];
        
        return containsAnyTarget;      
	}
}
