/*
 * Runs the combat phase that resolves a turn. When enabled, it locks the team colliders, shows the
 * puzzle and starts playTurn. That coroutine builds a request from the choices held in
 * StateChooseAbilities and the static CombatData energy, sends it through Server_api, and replays
 * the results stored in Information_turn: user actions first, then enemy actions, clearing ended
 * states between them. It finishes by activating either the wait-start-puzzle state or the
 * finished-combat state and then disabling itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StateShowAnimations : MonoBehaviour {
    /// <summary>
    /// Indexed by team slot; OnEnable assumes it has at least as many entries as the user's team.
    /// </summary>
    public BoxCollider[] teamRunemalsColliders;
    public GameObject dustSelectSkill;
    public GameObject puzzle;
    public GameObject gate;
    public GameObject stateWaitStartPuzzle;
    public GameObject stateFinishedCombat;
    public StateChooseAbilities stateChooseAbilities;
    public ParticleManager particleManager;
    public CombatData combatData;
    public VisualTeamRunemal visualTeamRunemal;
    public VisualEnemiesRunemal visualEnemiesRunemal;

    public int paraPruebasOri;

    /// <summary>
    /// Runs each time this state object is activated. The team colliders are turned off here, and
    /// nothing in this class turns them back on.
    /// </summary>
    void OnEnable() {
        for (int i = 0; i < Singleton<User>.Instance.Team.Count; i++) {
            teamRunemalsColliders[i].enabled = false;
        }
        puzzle.SetActive(true);
        // playTurn drives the whole state, including the switch to the next one.
        StartCoroutine(playTurn());
    }

    /// <summary>
    /// Builds one Request_choosed_ability for each team member that is alive and not under a state
    /// that blocks choosing, passing index i and the ability index chosen in StateChooseAbilities.
    /// Skipped members send no entry, so a list position can differ from the team index.
    /// </summary>
    public IEnumerator playTurn() {
        Request_play_turn requestPlayTurn = new Request_play_turn();
        requestPlayTurn.Choosed_abilities = new List<Request_choosed_ability>();
        for (int i = 0; i < Singleton<User>.Instance.Team.Count; i++) {
            if (Singleton<User>.Instance.Team[i].Hp > 0 && !Runemal.statesContainsStateCantChooseAbility(Singleton<User>.Instance.Team[i].States))
            {
                // One Request_target per selected target of member i. indexSelectedTargets[i] and
                // indexChoosedAbility[i] must be filled for every member that passes the check
                // above.
                Request_target[] request_targets = new Request_target[stateChooseAbilities.indexSelectedTargets[i].Length];
                for (int j = 0; j < stateChooseAbilities.indexSelectedTargets[i].Length; j++) {
                    int targetPlayer;
                    // The side is decided once per ability, not per target: every target of an
                    // ability aimed at enemies gets -1, otherwise 0. For example, an enemy-facing
                    // ability with selected targets {2} builds Request_target(-1, 2).
                    if (Singleton<User>.Instance.Team[i].Abilities[stateChooseAbilities.indexChoosedAbility[i]].abilityAgainstEnemies()) {
                        targetPlayer = -1;
                    } else {
                        targetPlayer = 0;
                    }
                    request_targets[j] = new Request_target(targetPlayer, stateChooseAbilities.indexSelectedTargets[i][j]);
                }
                requestPlayTurn.Choosed_abilities.Add(new Request_choosed_ability(0, i, stateChooseAbilities.indexChoosedAbility[i], request_targets));
            }
        }
        // Energy is sent as the first five entries of CombatData.energyQuantities, so that array
        // needs at least five elements.
        requestPlayTurn.Energy = new Response_request_energy(CombatData.energyQuantities[0], CombatData.energyQuantities[1], CombatData.energyQuantities[2],
                                              CombatData.energyQuantities[3], CombatData.energyQuantities[4]);
        // The server call completes before showAnimations reads its data from Information_turn, so
        // this order must be kept.
        yield return StartCoroutine(Singleton<Server_api>.Instance.play_turn(requestPlayTurn));
        yield return new WaitForSeconds(0.1f);
        yield return StartCoroutine(showAnimations());
        gate.SetActive(true);
        dustSelectSkill.SetActive(false);
        // A finished combat switches state after a 1.5 s pause, and this object stays active until
        // that coroutine disables it. Otherwise, the wait-start-puzzle state is activated at once.
        if (Singleton<Information_turn>.Instance.is_finished_current_combat()) {
            StartCoroutine(waitAndChangeStateToFinishedCombat());
        } else {
            CombatData.state = CombatData.StatesCombat.waitStartPuzzle;
            stateWaitStartPuzzle.SetActive(true);
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Disabling this object stops its coroutines, so the deactivation comes after the state change
    /// and the activation of the finished-combat object.
    /// </summary>
    IEnumerator waitAndChangeStateToFinishedCombat() {
        yield return new WaitForSeconds(1.5f);
        CombatData.state = CombatData.StatesCombat.finishedCombat;
        stateFinishedCombat.SetActive(true);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Each animation is awaited before the next starts. There is a 1.5 s pause between the user
    /// half and the enemy half.
    /// </summary>
    IEnumerator showAnimations() {
        //Team animations
        for (int i = 0; i < Singleton<Information_turn>.Instance.Abilities_from_user.Count; i++) {
            // An origin of -1 marks an entry with no animation, and it is skipped. The first
            // argument is true only for i == 0, so if entry 0 is skipped, no call receives true.
            if (Singleton<Information_turn>.Instance.Origin_runemals_from_user[i] != -1) {
                // The second argument is true for user actions here and false for the enemy loop
                // below.
                yield return StartCoroutine(particleManager.showAnimation(i == 0, true,
                    Singleton<Information_turn>.Instance.Origin_runemals_from_user[i],
                    Singleton<Information_turn>.Instance.Target_runemals_from_user[i], Singleton<Information_turn>.Instance.Target_players_from_user[i],
                    Singleton<Information_turn>.Instance.Miss_target_from_user[i],
                    Singleton<Information_turn>.Instance.Abilities_from_user[i],
                    Singleton<Information_turn>.Instance.Values_target_runemals_from_user[i],
                    Singleton<Information_turn>.Instance.Added_states_runemals_from_user[i],
                    Singleton<Information_turn>.Instance.Origin_state_runemals_from_user[i],
                    Singleton<Information_turn>.Instance.Target_state_runemals_from_user[i],
                    Singleton<Information_turn>.Instance.Removed_states_target_from_user[i],
                    Singleton<Information_turn>.Instance.Life_target_runemal_ability_from_user[i]));
            }
        }
        yield return new WaitForSeconds(1.5f);
        // Enemy defending markers and ended enemy states are cleared after the user's actions and
        // before the enemies act.
        visualEnemiesRunemal.hideIsDefending();
        removeFinishedStatesEnemies();
        //Enemy animations
        for (int i = 0; i < Singleton<Information_turn>.Instance.Abilities_from_enemy.Count; i++) {
            if (Singleton<Information_turn>.Instance.Origin_runemals_from_enemy[i] != -1) {
                yield return StartCoroutine(particleManager.showAnimation(i == 0, false,
                    Singleton<Information_turn>.Instance.Origin_runemals_from_enemy[i],
                    Singleton<Information_turn>.Instance.Target_runemals_from_enemy[i], Singleton<Information_turn>.Instance.Target_players_from_enemy[i],
                    Singleton<Information_turn>.Instance.Miss_target_from_enemy[i],
                    Singleton<Information_turn>.Instance.Abilities_from_enemy[i],
                    Singleton<Information_turn>.Instance.Values_target_runemals_from_enemy[i],
                    Singleton<Information_turn>.Instance.Added_states_runemals_from_enemy[i],
                    Singleton<Information_turn>.Instance.Origin_state_runemals_from_enemy[i],
                    Singleton<Information_turn>.Instance.Target_state_runemals_from_enemy[i],
                    Singleton<Information_turn>.Instance.Removed_states_target_from_enemy[i],
                    Singleton<Information_turn>.Instance.Life_target_runemal_ability_from_enemy[i]));
            }
        }
        // Team markers and ended team states are cleared only after every enemy action has played.
        visualTeamRunemal.hideIsDefending();
        removeFinishedStatesTeam();
        particleManager.hideRunemalOriginOfAnimation();
    }

    /// <summary>
    /// Expects Finished_states_runemals_from_user to have one entry per team member; a null entry
    /// means nothing ended for that member.
    /// </summary>
    void removeFinishedStatesTeam() {
        for (int i = 0; i < Singleton<User>.Instance.Team.Count; i++) {
            if (Singleton<Information_turn>.Instance.Finished_states_runemals_from_user[i] != null) {
                for (int j = 0; j < Singleton<Information_turn>.Instance.Finished_states_runemals_from_user[i].Count; j++) {
                    Singleton<User>.Instance.Team[i].States.Remove(Singleton<Information_turn>.Instance.Finished_states_runemals_from_user[i][j]);
                    if (Singleton<Information_turn>.Instance.Finished_states_runemals_from_user[i][j] == Runemal.enum_type_state.ATTRACTS) {
                        // When ATTRACTS ends, the attracted-target index that StateChooseAbilities
                        // keeps for this member is reset to -1.
                        stateChooseAbilities.indexAttractedTarget[i] = -1;
                    }
                    visualTeamRunemal.hideState(i, Singleton<Information_turn>.Instance.Finished_states_runemals_from_user[i][j]);
                }
            }
        }
    }

    /// <summary>
    /// Same as the team version, but indexed over the current combat's enemies and with no attract
    /// handling.
    /// </summary>
    void removeFinishedStatesEnemies() {
        for (int i = 0; i < Singleton<Current_quest>.Instance.Quest.Combat.Enemies.Count; i++) {
            if (Singleton<Information_turn>.Instance.Finished_states_runemals_from_enemy[i] != null) {
                for (int j = 0; j < Singleton<Information_turn>.Instance.Finished_states_runemals_from_enemy[i].Count; j++) {
                    Singleton<Current_quest>.Instance.Quest.Combat.Enemies[i].States.Remove(Singleton<Information_turn>.Instance.Finished_states_runemals_from_enemy[i][j]);
                    visualEnemiesRunemal.hideState(i, Singleton<Information_turn>.Instance.Finished_states_runemals_from_enemy[i][j]);
                }
            }
        }
    }
}
