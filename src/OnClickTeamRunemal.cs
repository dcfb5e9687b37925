/*
 * Handles a click on one of the player's team slots while abilities are being chosen. Awake reads
 * the slot number from the name of the grandparent transform and finds VisualTeamRunemal one level
 * above that. OnClick then checks StateChooseAbilities' state. Before an ability is chosen, or
 * once targets are complete, a click makes that member the active one. While a team-targeted
 * ability still needs targets, a click toggles the member in the active member's target array, and
 * filling the last -1 slot hands control back through completedTargetSelection.
 */
using UnityEngine;
using System;

public class OnClickTeamRunemal : MonoBehaviour 
{
	public StateChooseAbilities stateChooseAbilities;

	private VisualTeamRunemal visualTeamRunemal;
	private int index;

	void Awake() 
	{
		// The slot transform's name must be a number, e.g. a slot named "2" maps to Team[2];
		// int.Parse throws if it is not.
		Transform auxTransform = transform.parent.parent;
		this.visualTeamRunemal = auxTransform.parent.GetComponent<VisualTeamRunemal>();

		this.index = int.Parse(auxTransform.name);
	}

	void OnClick()
    {
        if (this.stateChooseAbilities.state == StateChooseAbilities.State.notChoosedAbility || 
            this.stateChooseAbilities.state == StateChooseAbilities.State.choosedAbilityAndSelectedTargets) {
            // Switching is refused for fainted members (Hp at or below zero) and for members whose
            // states block choosing an ability.
            if (Singleton<User>.Instance.Team[this.index].Hp > 0) {
                if (!Runemal.statesContainsStateCantChooseAbility(Singleton<User>.Instance.Team[this.index].States)) {
                    this.stateChooseAbilities.setActiveRunemal(this.index, false);
                } else {
                    Debug.Log(" TODO --> NO SE PUEDE CAMBIAR A ESE (tiene estado)");
				}
            } else {
                Debug.Log(" TODO --> NO SE PUEDE CAMBIAR A ESE (no tiene vida)");
			}
        } else if (this.stateChooseAbilities.state == StateChooseAbilities.State.choosedAbilityWithoutSelectTeamTargets) {
            // A member is valid when the chosen ability's revive flag matches its life: revive
            // abilities take only members at zero Hp or below, all others take only living ones.
            if ((Singleton<User>.Instance.Team[this.index].Hp <= 0 && Singleton<User>.Instance.Team[this.stateChooseAbilities.indexActiveRunemal].Abilities[this.stateChooseAbilities.indexChoosedAbility[this.stateChooseAbilities.indexActiveRunemal]].abilityForRevive()) || 
                (Singleton<User>.Instance.Team[this.index].Hp > 0 && !Singleton<User>.Instance.Team[this.stateChooseAbilities.indexActiveRunemal].Abilities[this.stateChooseAbilities.indexChoosedAbility[this.stateChooseAbilities.indexActiveRunemal]].abilityForRevive()))
            {
                // -1 means the member is not yet a target, so the click adds it; otherwise the
                // click removes it by putting -1 back in its slot.
                int indexIndexSelectedTarget = Array.FindIndex(this.stateChooseAbilities.indexSelectedTargets[this.stateChooseAbilities.indexActiveRunemal], x => x == this.index);
                
                if (indexIndexSelectedTarget == -1) {
                    this.visualTeamRunemal.setTeamRunemalAsSelected(this.index, true);

                    int indexIndexSelectedTargetValueMinusOne = Array.FindIndex(this.stateChooseAbilities.indexSelectedTargets[this.stateChooseAbilities.indexActiveRunemal], x => x == -1);

                    this.stateChooseAbilities.indexSelectedTargets[this.stateChooseAbilities.indexActiveRunemal][indexIndexSelectedTargetValueMinusOne] = this.index;

                    // Selection is complete once no -1 slot is left, e.g. a two-target array that
                    // became [3, 1].
                    if (Array.FindIndex(this.stateChooseAbilities.indexSelectedTargets[this.stateChooseAbilities.indexActiveRunemal], x => x == -1) == -1) {
						this.stateChooseAbilities.completedTargetSelection();
					}
                } else {
                    this.visualTeamRunemal.setTeamRunemalAsSelected(this.index, false);

                    this.stateChooseAbilities.indexSelectedTargets[this.stateChooseAbilities.indexActiveRunemal][indexIndexSelectedTarget] = -1;
				}
            } else {
                Debug.LogError("TODO --> no se puede seleccionar ese runemal");
			}
		}
	}
}
