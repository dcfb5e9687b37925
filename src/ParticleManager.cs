/*
 * Plays the visuals of one combat action and applies the state changes it reports. showAnimation
 * is the entry point. It fades in the acting runemal's portrait and plays its origin-state effects
 * one after another. For an ability it then resolves origin and target transforms and plays one of
 * three things: a full-screen top effect, projectiles flying to each target, or direct hits. Each
 * hit spawns the ability prefab or a miss effect, marks defending, adds and removes states on the
 * user's team or the quest enemies, and starts the damage or heal text.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ParticleManager : MonoBehaviour {

    public UITexture textureRunemal;
    public UISprite abilityName;
    public UILabel labelAbilityName;
    public GameObject[] team;
    public GameObject[] enemies;
    public UITexture uiTextureBackgroundTopParticle;
    public GameObject prefabMissParticles;
    public GameObject[] movingParticles;
    /// <summary>
    /// Filled once in Awake and read by every spawn; the lookups throw KeyNotFoundException if a
    /// name string has no matching prefab.
    /// </summary>
    private Dictionary<string, GameObject> dictionaryPrefabsParticles;
    //Creates an association between the name of particle prefabs(strings contained in DB) and variables, which will be used later 
    //to find the prefab through the string contained in DB without passing anything more to the methods... 
    //The basic (normal), buff (left particles) and top (ability activation) particles are differentiated for clarity.
    public GameObject[] basicParticles;
    public GameObject[] buffParticles;
    public GameObject[] topParticles;
    public VisualTeamRunemal visualTeamRunemal;
    public VisualEnemiesRunemal visualEnemiesRunemal;
    public StateChooseAbilities stateChooseAbilities;
    /// <summary>
    /// Both are set by setOriginPositionAndTargetsTransforms for the current ability;
    /// targetsTransforms[i] belongs to targets[i] and is read by the arrival and projectile code.
    /// </summary>
    private Vector3 originPosition;
    private Transform[] targetsTransforms;

    /// <summary>
    /// Prefab names must be unique across all three arrays, because Dictionary.Add throws
    /// ArgumentException on a repeated key.
    /// </summary>
    void Awake() {
        dictionaryPrefabsParticles = new Dictionary<string, GameObject>();
        foreach (var particle in basicParticles) {
            dictionaryPrefabsParticles.Add(particle.name, particle);
        }
        foreach (var particle in buffParticles) {
            dictionaryPrefabsParticles.Add(particle.name, particle);
        }
        foreach (var particle in topParticles) {
            dictionaryPrefabsParticles.Add(particle.name, particle);
        }
    }

    /// <summary>
    /// Per-target data comes in parallel arrays indexed by target slot: targets[i] is the runemal
    /// index and players[i] is 0 for the user's team or any other value for enemies.
    /// miss_targets[i] and values[i] decide miss or hit, and targetStates[i], removedStates[i] and
    /// targetsLife[i] hold that target's changes. With a null ability only the portrait, the
    /// origin-state effects and the final 0.6 s wait happen.
    /// </summary>
    public IEnumerator showAnimation(bool firstRunemal, bool executedByUser, int indexOriginRunemal, int[] targets, int[] players, bool[] miss_targets, Ability ability, int?[] values, List<Runemal.enum_type_state> addedStates, List<Information_turn_origin_state> originStates, List<Runemal.enum_type_state>[] targetStates, List<Runemal.enum_type_state>[] removedStates, int[] targetsLife) {
        if (ability != null && ability.Is_top && !firstRunemal) { //This is done to wait some time between top abilities
            yield return new WaitForSeconds(1.5f);
        }
        // The portrait fade runs alongside; only the origin-state effects are awaited before the
        // ability plays.
        StartCoroutine(showRunemalOriginOfAnimation(executedByUser, indexOriginRunemal));
        yield return StartCoroutine(showEffectsOriginState(executedByUser, indexOriginRunemal, originStates));
        if (ability != null) {
            StartCoroutine(showAbilityRunemalOriginOfAnimation(Singleton<LocaleManager>.Instance.getString("abi_" + ability.Name)));
            setOriginPositionAndTargetsTransforms(ability, executedByUser, indexOriginRunemal, targets, players);
            if (ability.Is_top) {
                yield return StartCoroutine(animationTopAbility(ability));
                // For top abilities all targets are hit together, only after the full-screen
                // effect has finished.
                animationArriveTargets(executedByUser, indexOriginRunemal, targets, players, miss_targets, ability, values, originStates, targetStates, removedStates, targetsLife);
            } else if (ability.abilityAgainstEnemies()) {
                // Awaited, so showAnimation does not go on until every projectile has reached its
                // target.
                yield return StartCoroutine(animationAbilityAgainstEnemies(executedByUser, indexOriginRunemal, targets, players, miss_targets, ability, values,
                                                                    originStates, targetStates, removedStates, targetsLife));
            } else {
                animationArriveTargets(executedByUser, indexOriginRunemal, targets, players, miss_targets, ability, values, originStates, targetStates, removedStates, targetsLife);
            }
            // Added states go on the acting runemal: player 0 routes to the team and -1 to the
            // enemies. Passing -1 as origin means an ATTRACTS state added here records -1 as its
            // attracting runemal.
            int originPlayer = -1;
            if (executedByUser) {
                originPlayer = 0;
            }
            showStates(-1, indexOriginRunemal, originPlayer, addedStates);
        }
        // A fixed pause after each action before control returns to the caller.
        yield return new WaitForSeconds(0.6f);
    }

    /// <summary>
    /// Plays, one at a time, every origin state that has a value, on the acting runemal: first the
    /// state's prefab and sound, then the text and shake coroutine, which is awaited before the
    /// next state. States with a null Value_state are skipped.
    /// </summary>
    private IEnumerator showEffectsOriginState(bool executedByUser, int indexRunemal, List<Information_turn_origin_state> originStates) {
        Transform elementToMove;
        if (executedByUser) {
            elementToMove = team[indexRunemal].transform;
        } else {
            elementToMove = enemies[indexRunemal].transform;
        }
        foreach (var stateInformation in originStates) {
            if (stateInformation.Value_state != null) {
                // The sound name is read from the dynamic config under the key "part_sound_"
                // followed by the prefab name.
                instantiateAndPlaySfx(dictionaryPrefabsParticles[stateInformation.Name_prefab_state], elementToMove.position, Singleton<DynamicConfigManager>.Instance.getConfig("part_sound_" + stateInformation.Name_prefab_state));
                int player;
                if (executedByUser) {
                    player = 0;
                } else {
                    // -1 marks the enemy side; ShowAnimatedTextAndShakeRunemal treats any value
                    // other than 0 as an enemy.
                    player = -1;
                }
                ShowAnimatedTextAndShakeRunemal showAnimatedTextAndShakeRunemal = new ShowAnimatedTextAndShakeRunemal(elementToMove, indexRunemal, (int)stateInformation.Life_after_state, (int)stateInformation.Value_state, player);
                yield return StartCoroutine(showAnimatedTextAndShakeRunemal.animation());

            }
        }
        yield return null;
    }

    public void hideRunemalOriginOfAnimation() {
        textureRunemal.alpha = 0;
        abilityName.alpha = 0;
    }

    /// <summary>
    /// Hides the portrait and the ability banner, loads the large image of the actor from the
    /// user's team or the quest enemies, and fades it in at 3.5 alpha per second. From zero that
    /// takes about 0.29 s of unpaused frames.
    /// </summary>
    public IEnumerator showRunemalOriginOfAnimation(bool executedByUser, int indexOriginRunemal) {
        hideRunemalOriginOfAnimation();
        if (executedByUser) {
            Singleton<ResourceManager>.Instance.setRunemalImage(textureRunemal, Singleton<User>.Instance.Team[indexOriginRunemal].Runemal_id, ResourceManager.RunemalImageType.LARGE);
        } else {
            Singleton<ResourceManager>.Instance.setRunemalImage(textureRunemal, Singleton<Current_quest>.Instance.Quest.Combat.Enemies[indexOriginRunemal].Runemal_id, ResourceManager.RunemalImageType.LARGE);
        }
        while (textureRunemal.alpha < 1) {
            textureRunemal.alpha = Mathf.MoveTowards(textureRunemal.alpha, 1, 3.5f * Time.deltaTime);
            yield return StartCoroutine(Singleton<PauseCoroutine>.Instance.yieldForPause());
        }
        textureRunemal.alpha = 1;
    }

    /// <summary>
    /// Uses the same fade rate as the portrait. It relies on hideRunemalOriginOfAnimation having
    /// reset the banner's alpha; if alpha is already 1 the loop is skipped.
    /// </summary>
    public IEnumerator showAbilityRunemalOriginOfAnimation(string abilityNameValue) {
        labelAbilityName.text = abilityNameValue;
        while (abilityName.alpha < 1) {
            abilityName.alpha = Mathf.MoveTowards(abilityName.alpha, 1, 3.5f * Time.deltaTime);
            yield return StartCoroutine(Singleton<PauseCoroutine>.Instance.yieldForPause());
        }
        abilityName.alpha = 1;
    }

    /// <summary>
    /// Resolves every target in the same frame, in target order, with no travel time.
    /// </summary>
    private void animationArriveTargets(bool executedByUser, int indexOriginRunemal, int[] targets, int[] players, bool[] miss_targets, Ability ability, int?[] values,
                                        List<Information_turn_origin_state> originStates,
                                        List<Runemal.enum_type_state>[] targetStates, List<Runemal.enum_type_state>[] removedStates, int[] targetsLife) {
        for (int i = 0; i < targets.Length; i++) {
            animationArrive(executedByUser, indexOriginRunemal, targets, players, miss_targets, i, ability, values, targetStates[i], removedStates[i], targetsLife[i]);
        }
    }

    /// <summary>
    /// A target counts as missed only when miss_targets is set and it has no value, so a flagged
    /// target that still has a value takes the hit branch. On a hit, the ability's basic prefab
    /// plays at the target, followed by defending, added states, removed states, the text and shake
    /// coroutine (not awaited) when there is a value, and the revive visuals.
    /// </summary>
    private void animationArrive(bool executedByUser, int indexOriginRunemal, int[] targets, int[] players, bool[] miss_targets, int indexTargetRunemal, Ability ability, int?[] values, List<Runemal.enum_type_state> targetStates, List<Runemal.enum_type_state> removedStates, int lifeRunemalsTarget) {
        if (miss_targets[indexTargetRunemal] && values[indexTargetRunemal] == null) {
            instantiateAndPlaySfx(prefabMissParticles, targetsTransforms[indexTargetRunemal].position, "miss");
        } else {
            instantiateAndPlaySfx(dictionaryPrefabsParticles[ability.Name_prefab_basic_ability], targetsTransforms[indexTargetRunemal].position, Singleton<DynamicConfigManager>.Instance.getConfig("part_sound_" + ability.Name_prefab_basic_ability));
            showIsDefending(executedByUser, targets[indexTargetRunemal], ability);
            showStates(indexOriginRunemal, targets[indexTargetRunemal], players[indexTargetRunemal], targetStates);
            removeStates(targets[indexTargetRunemal], players[indexTargetRunemal], removedStates);
            if (values[indexTargetRunemal] != null) {

                ShowAnimatedTextAndShakeRunemal showAnimatedTextAndShakeRunemal = new ShowAnimatedTextAndShakeRunemal(targetsTransforms[indexTargetRunemal], targets[indexTargetRunemal], lifeRunemalsTarget, (int)values[indexTargetRunemal], players[indexTargetRunemal]);
                StartCoroutine(showAnimatedTextAndShakeRunemal.animation());
            }
            if (ability.abilityForRevive()) {
                if (executedByUser) {
                    // The side is chosen by who acted, not by players[i], so the revived index is
                    // read from the actor's own side.
                    visualTeamRunemal.showReviveRunemal(targets[indexTargetRunemal]);
                } else {
                    StartCoroutine(visualEnemiesRunemal.showReviveRunemal(targets[indexTargetRunemal]));
                }
            }
        }
    }

    /// <summary>
    /// Darkens the background to 0.8 alpha at 6 per second, which takes about 0.13 s from zero. It
    /// then spawns the top prefab at the world origin, waits the clone particle system's duration
    /// and fades the background back to zero. Each alpha step comes after a pause yield.
    /// </summary>
    private IEnumerator animationTopAbility(Ability ability) {
        while (uiTextureBackgroundTopParticle.alpha < 0.8f) {
            yield return StartCoroutine(Singleton<PauseCoroutine>.Instance.yieldForPause());
            uiTextureBackgroundTopParticle.alpha = Mathf.MoveTowards(uiTextureBackgroundTopParticle.alpha, 0.8f, 6f * Time.deltaTime);
        }
        GameObject cloneTopAbility = instantiateAndPlaySfx(dictionaryPrefabsParticles[ability.Name_prefab_top_ability], Vector3.zero, Singleton<DynamicConfigManager>.Instance.getConfig("part_sound_" + ability.Name_prefab_top_ability));
        yield return new WaitForSeconds(cloneTopAbility.particleSystem.duration);
        while (uiTextureBackgroundTopParticle.alpha > 0) {
            yield return StartCoroutine(Singleton<PauseCoroutine>.Instance.yieldForPause());
            uiTextureBackgroundTopParticle.alpha = Mathf.MoveTowards(uiTextureBackgroundTopParticle.alpha, 0f, 6f * Time.deltaTime);
        }
    }

    /// <summary>
    /// Spawns one projectile per target from movingParticles, indexed by the ability's element
    /// value, and registers each in the pause list. Each frame every pending projectile covers
    /// 12*deltaTime of its remaining distance. At 60 fps that is 20 % per frame, so a 5-unit gap
    /// shrinks to 0.01 in about 28 frames, roughly 0.47 s. Within 0.01 units the target's arrival
    /// is applied and the projectile is destroyed.
    /// </summary>
    private IEnumerator animationAbilityAgainstEnemies(bool executedByUser, int indexOriginRunemal, int[] targets, int[] players, bool[] miss_targets, Ability ability, int?[] values,
                                         List<Information_turn_origin_state> originStates,
                                         List<Runemal.enum_type_state>[] targetStates, List<Runemal.enum_type_state>[] removedStates, int[] targetsLife) {
        GameObject[] moving = new GameObject[targets.Length];
        for (int i = 0; i < targets.Length; i++) {
            moving[i] = Instantiate(movingParticles[(int)ability.Element], originPosition, Quaternion.identity) as GameObject;
            OnClickButtonPauseGame.listGameObjectsParticles.Add(moving[i]);
        }
        List<int> indexParticleNotArrived = new List<int>();
        for (int i = 0; i < targets.Length; i++) {
            indexParticleNotArrived.Add(i);
        }
        while (indexParticleNotArrived.Count > 0) {
            for (int i = 0; i < indexParticleNotArrived.Count; i++) {
                moving[indexParticleNotArrived[i]].transform.position = Vector3.Lerp(moving[indexParticleNotArrived[i]].transform.position, targetsTransforms[indexParticleNotArrived[i]].position, 12 * Time.deltaTime);
                if (Vector3.Distance(moving[indexParticleNotArrived[i]].gameObject.transform.position, targetsTransforms[indexParticleNotArrived[i]].position) <= 0.01f) {
                    animationArrive(executedByUser, indexOriginRunemal, targets, players, miss_targets, indexParticleNotArrived[i], ability, values, targetStates[indexParticleNotArrived[i]], removedStates[indexParticleNotArrived[i]], targetsLife[indexParticleNotArrived[i]]);
                    Destroy(moving[indexParticleNotArrived[i]]);
                    // Remove deletes this index value while i still advances, so the entry that
                    // shifts into slot i is checked on the next frame rather than this one.
                    indexParticleNotArrived.Remove(indexParticleNotArrived[i]);
                }
            }
            yield return StartCoroutine(Singleton<PauseCoroutine>.Instance.yieldForPause());
        }
    }

    /// <summary>
    /// Plays the "revive" prefab over the second team slot with the "attack_dark" sound; a prefab
    /// of that name must exist in one of the particle arrays.
    /// </summary>
    public void showDaeva() {
        instantiateAndPlaySfx(dictionaryPrefabsParticles["revive"], team[1].transform.position, "attack_dark");
    }

    /// <summary>
    /// All effect spawns go through here; the clone is returned so animationTopAbility can wait for
    /// its particle duration.
    /// </summary>
    private GameObject instantiateAndPlaySfx(GameObject prefab, Vector3 position, string sfxName) {
        GameObject clone = Instantiate(prefab, position, Quaternion.identity) as GameObject;
        Singleton<AudioManager>.Instance.playSFX(sfxName);
        return clone;
    }

    /// <summary>
    /// Only DEFEND abilities mark the target, and the side is chosen by who acted.
    /// </summary>
    private void showIsDefending(bool executedByUser, int target, Ability ability) {
        if (ability.Type_ability == Ability.enum_type_ability.DEFEND) {
            if (executedByUser) {
                visualTeamRunemal.showIsDefending(target);
            } else {
                visualEnemiesRunemal.showIsDefending(target);
            }
        }
    }

    /// <summary>
    /// player 0 routes to the user's team and any other value to the quest enemies.
    /// </summary>
    private void showStates(int indexOriginRunemal, int indexTargetRunemal, int player, List<Runemal.enum_type_state> states) {
        if (player == 0) {
            teamRunemalTargetStates(indexOriginRunemal, indexTargetRunemal, states);
        } else {
            enemiesRunemalTargetStates(indexTargetRunemal, states);
        }
    }

    /// <summary>
    /// Adds a state only if the runemal lacks it, so a repeated state neither duplicates in the
    /// list nor replays its visual. For ATTRACTS it records the originating runemal as the target's
    /// entry in stateChooseAbilities.indexAttractedTarget.
    /// </summary>
    private void teamRunemalTargetStates(int indexOriginRunemal, int indexTargetRunemal, List<Runemal.enum_type_state> targetStates) {
        foreach (var state in targetStates) {
            if (!Singleton<User>.Instance.Team[indexTargetRunemal].States.Contains(state)) {
                Singleton<User>.Instance.Team[indexTargetRunemal].States.Add(state);
                if (state == Runemal.enum_type_state.ATTRACTS) {
                    stateChooseAbilities.indexAttractedTarget[indexTargetRunemal] = indexOriginRunemal;
                }
                visualTeamRunemal.showTargetState(indexTargetRunemal, state);
            }
        }
    }

    /// <summary>
    /// Uses the same duplicate check for enemies; no attracting runemal is recorded on this side.
    /// </summary>
    private void enemiesRunemalTargetStates(int indexTargetRunemal, List<Runemal.enum_type_state> targetStates) {
        foreach (var state in targetStates) {
            if (!Singleton<Current_quest>.Instance.Quest.Combat.Enemies[indexTargetRunemal].States.Contains(state)) {
                Singleton<Current_quest>.Instance.Quest.Combat.Enemies[indexTargetRunemal].States.Add(state);
                visualEnemiesRunemal.showTargetState(indexTargetRunemal, state);
            }
        }
    }

    private void removeStates(int indexTargetRunemal, int player, List<Runemal.enum_type_state> removedStates) {
        if (player == 0) {
            teamRunemalRemoveStates(indexTargetRunemal, removedStates);
        } else {
            enemiesRunemalRemoveStates(indexTargetRunemal, removedStates);
        }
    }

    /// <summary>
    /// Removal is unconditional: hideState runs even for states the runemal did not have, and
    /// ATTRACTS resets the attractor entry to -1.
    /// </summary>
    private void teamRunemalRemoveStates(int indexTargetRunemal, List<Runemal.enum_type_state> removedStates) {
        foreach (var state in removedStates) {
            Singleton<User>.Instance.Team[indexTargetRunemal].States.Remove(state);
            if (state == Runemal.enum_type_state.ATTRACTS) {
                stateChooseAbilities.indexAttractedTarget[indexTargetRunemal] = -1;
            }
            visualTeamRunemal.hideState(indexTargetRunemal, state);
        }
    }

    private void enemiesRunemalRemoveStates(int indexTargetRunemal, List<Runemal.enum_type_state> removedStates) {
        foreach (var state in removedStates) {
            Singleton<Current_quest>.Instance.Quest.Combat.Enemies[indexTargetRunemal].States.Remove(state);
            visualEnemiesRunemal.hideState(indexTargetRunemal, state);
        }
    }

    /// <summary>
    /// Must run before the arrival and projectile code, which index targetsTransforms. The origin
    /// comes from the actor's side, while each target's side comes from players[i].
    /// </summary>
    private void setOriginPositionAndTargetsTransforms(Ability ability, bool executedByUser, int indexOriginRunemal, int[] targets, int[] players) {
        if (executedByUser) {
            originPosition = team[indexOriginRunemal].transform.position;
        } else {
            originPosition = enemies[indexOriginRunemal].gameObject.transform.position;
        }
        targetsTransforms = new Transform[targets.Length];
        for (int i = 0; i < targets.Length; i++) {
            if (players[i] == 0) {
                targetsTransforms[i] = team[targets[i]].gameObject.transform;
            } else {
                targetsTransforms[i] = enemies[targets[i]].gameObject.transform;
            }
        }
    }
}
