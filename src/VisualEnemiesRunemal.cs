/*
 * Shows the enemy side of a combat. Awake caches each slot's UI parts into parallel arrays indexed
 * by slot, and initialize sizes slot 0 for a boss or a normal fight. A coroutine then reveals the
 * enemies one by one, in random order, at positions taken from static layout tables. Other combat
 * code then calls the public methods to toggle target markers, defend and state icons, animate
 * life bars, and play death and revival fades. Enemy data is read from Current_quest's
 * Combat.Enemies using the same slot index. Bool flags keep overlapping HP, death and revival
 * coroutines from running over each other.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VisualEnemiesRunemal : MonoBehaviour
{
    public Tutorial scriptTutorial;
    public CombatData combatData;
    public StateChooseAbilities stateChooseAbilities;

    /// <summary>
    /// One GameObject per slot; its Length sizes every cached array, and each one must contain
    /// ParentEnemy/Enemy (with SelectedTargetEnemy and Shadow children), Defend, States and
    /// LifeBar, because Awake looks them up by those names.
    /// </summary>
    public GameObject[] enemies;
    /// <summary>
    /// Entry effects, indexed 0 for the boss slot and otherwise by the enemy's Element cast to int.
    /// </summary>
    public GameObject[] prefabsEntries;

    /// <summary>
    /// Entry sound names, indexed by the enemy's Element cast to int, like prefabsEntries.
    /// </summary>
    public string[] nameSoundsEntries;

    /// <summary>
    /// Vertical shift applied to the boss's ParentEnemy in initialize and reused in appearEnemies
    /// to lift the boss life bar by the same amount; it is reset to 0 on each initialize.
    /// </summary>
    private float newValueY;

    private GameObject[] selectedTargetEnemy;
    private UISprite[] spriteSelectedTargetEnemy;
    private UISprite[] shadow;
    private UITexture[] enemyImages;
    private GameObject[] defend;
    private GameObject[] gameObjectsStates;
    private UISprite[][] spritesStates;
    private UIProgressBar[] lifeBar;
    /// <summary>
    /// One flag per slot, true while coroutineRefreshEnemiesHp is animating that slot's bar; later
    /// refreshes of the same slot wait until it is cleared, so they run in call order instead of
    /// fighting over the bar.
    /// </summary>
    private bool[] semsCoroutineRefreshEnemiesHp;

    public BoxCollider bossBoxCollider;

    public Animation[] enemyAnimations;

    /// <summary>
    /// True while a death fade runs; showReviveRunemal waits on it.
    /// </summary>
    private bool semShowDiedRunemal = false;
    public GameObject prefabDeath;

    /// <summary>
    /// True while a revival fade runs; showDiedRunemal waits on it, so the two fades never overlap.
    /// </summary>
    private bool semShowReviveRunemal = false;

    public CoverTargetablesRunemalsManager scriptCoverTargetablesRunemalsManager;
    public VisualTeamRunemal visualTeamRunemal;
    /// <summary>
    /// Built by oscurecer from the team's widgets plus those of visible enemies, then handed to the
    /// cover manager.
    /// </summary>
    private List<UIWidget> widgets;

    /// <summary>
    /// Holds a single position, used for slot 0 when the combat is a boss fight.
    /// </summary>
    private static readonly Vector3[] enemyPositionsBossCombat = { new Vector3(0, 70f, 0f)};
    public static Vector3 enemyGlobalPositionBossCombat = new Vector3(0f, 0.6f, 0f);

    private static readonly Vector3[] enemyPositionsA0 = { new Vector3(0, 96, 0) }; //Arriba
    private static readonly Vector3[] enemyPositionsA1 = {  new Vector3(-80,96,0), new Vector3(80f,96,0) }; //Arriba
    private static readonly Vector3[] enemyPositionsA2 = { new Vector3(-120, 155, 0), new Vector3(140, 155, 0), new Vector3(12f,14,0) };
    private static readonly Vector3[] enemyPositionsA3 = { new Vector3(-104, 11, 0), new Vector3(-20f, 152, 0), new Vector3(61,11,0), new Vector3(147,152,0) };
    private static readonly Vector3[] enemyPositionsA4 = { new Vector3(-151, 153, 0), new Vector3(14f, 153, 0), new Vector3(172f, 153, 0), new Vector3(-67, 18, 0), new Vector3(100f, 18, 0) };
    private static readonly Vector3[] enemyPositionsA5 = { new Vector3(-175, 80, 0), new Vector3(-41f, 165f, 0), new Vector3(100, 165, 0), new Vector3(227f, 81f, 0), new Vector3(-44, 7, 0), new Vector3(99f, 7, 0) };
    /// <summary>
    /// Row k holds the k+1 slot positions for a fight with k+1 enemies, so the row is chosen by
    /// enemy count minus one and the entry by slot. For example, with 3 enemies, slot 1 uses
    /// enemyPositionsA2[1] = (140, 155, 0).
    /// </summary>
    private static readonly Vector3[][] enemyPositionsA = { enemyPositionsA0, enemyPositionsA1, enemyPositionsA2, enemyPositionsA3, enemyPositionsA4, enemyPositionsA5 };

    private static readonly Vector3[] enemyPositionsB0 = { new Vector3(0, 96, 0) };
    private static readonly Vector3[] enemyPositionsB1 = { new Vector3(-50, 15, 0), new Vector3(80, 155, 0) };
    private static readonly Vector3[] enemyPositionsB2 = { new Vector3(-120, 23, 0), new Vector3(12, 163, 0), new Vector3(140, 23, 0) };
    private static readonly Vector3[] enemyPositionsB3 = { new Vector3(-157, 161, 0), new Vector3(-64, 20, 0), new Vector3(78f, 20, 0), new Vector3(167, 161, 0) };
    private static readonly Vector3[] enemyPositionsB4 = { new Vector3(-67, 161, 0), new Vector3(100, 161, 0), new Vector3(-151, 20, 0), new Vector3(14f, 20, 0), new Vector3(172f, 20, 0) };
    private static readonly Vector3[] enemyPositionsB5 = { new Vector3(-175, 164, 0), new Vector3(-16, 164, 0), new Vector3(142, 164, 0), new Vector3(-100, 5, 0), new Vector3(66, 5, 0), new Vector3(227, 5, 0) };
    /// <summary>
    /// Second layout, with the same shape as enemyPositionsA: one row per enemy count, one entry
    /// per slot.
    /// </summary>
    private static readonly Vector3[][] enemyPositionsB = { enemyPositionsB0, enemyPositionsB1, enemyPositionsB2, enemyPositionsB3, enemyPositionsB4, enemyPositionsB5 };

    /// <summary>
    /// The first index picks layout A or B; initialize draws it once per combat, so every enemy in
    /// a fight uses the same layout.
    /// </summary>
    static Vector3[][][] enemyPositions = { enemyPositionsA, enemyPositionsB };

    /// <summary>
    /// Fills the per-slot caches by walking each enemy's child hierarchy by name; a missing child
    /// makes the chained lookups throw. Must run before initialize and every public method, because
    /// all of them index these arrays.
    /// </summary>
    private void Awake()
    {
        enemyImages = new UITexture[enemies.Length];
        selectedTargetEnemy = new GameObject[enemies.Length];
        spriteSelectedTargetEnemy = new UISprite[enemies.Length];
        shadow = new UISprite[enemies.Length];
        defend = new GameObject[enemies.Length];
        gameObjectsStates = new GameObject[enemies.Length];
        spritesStates = new UISprite[enemies.Length][];
        lifeBar = new UIProgressBar[enemies.Length];
        enemyAnimations = new Animation[enemies.Length];

        for (int i = 0; i < enemies.Length; i++)
        {
            Transform parentEnemyTransform = enemies[i].transform.FindChild("ParentEnemy").FindChild("Enemy");
            enemyImages[i] = parentEnemyTransform.GetComponent<UITexture>();
            selectedTargetEnemy[i] = parentEnemyTransform.FindChild("SelectedTargetEnemy").gameObject;
            spriteSelectedTargetEnemy[i] = selectedTargetEnemy[i].GetComponent<UISprite>();
            shadow[i] = parentEnemyTransform.FindChild("Shadow").gameObject.GetComponent<UISprite>();
            defend[i] = enemies[i].transform.FindChild("Defend").gameObject;
            gameObjectsStates[i] = enemies[i].transform.FindChild("States").gameObject;
            // The number of state icons per slot equals the child count of States; showTargetState
            // fills these in order and hideState keeps the active ones packed at the front.
            spritesStates[i] = new UISprite[gameObjectsStates[i].transform.childCount];
            for (int j = 0; j < spritesStates[i].Length; j++)
            {
                spritesStates[i][j] = gameObjectsStates[i].transform.GetChild(j).GetComponent<UISprite>(); ;
            }
            lifeBar[i] = enemies[i].transform.FindChild("LifeBar").gameObject.GetComponent<UIProgressBar>();
            enemyAnimations[i] = parentEnemyTransform.GetComponent<Animation>();
        }

        // All flags start false, so the first HP refresh for a slot runs without waiting.
        semsCoroutineRefreshEnemiesHp = new bool[enemies.Length];
        for (int i = 0; i < enemies.Length; i++)
        {
            semsCoroutineRefreshEnemiesHp[i] = false;
        }
    }

    /// <summary>
    /// Sets up slot 0 for the fight type, loads enemy images, and starts the reveal coroutine. Only
    /// slot 0 is resized, so the boss is always expected in slot 0.
    /// </summary>
    public void initialize()
    {
        newValueY = 0;
        if (Singleton<Current_quest>.Instance.Quest.Combat.Is_boss) //BOSS
        {
            // Multiplies the bar's current scale rather than setting it, so the result depends on
            // the scale it already has.
            lifeBar[0].transform.localScale *= 1.3f;

            //Se modifica el alto y ancho de la imagen del runemal boss y la caja que le da la posicion
            enemyImages[0].width = 280;
            enemyImages[0].height = 280;

            // Per-runemal offset looked up by the boss's Runemal_id; zero means no shift. For
            // example, with height 280 and an offset of 7, newValueY is 40 and ParentEnemy moves
            // up 40 units.
            float offsetY = Runemal.offsetsY[Singleton<Current_quest>.Instance.Quest.Combat.Enemies[0].Runemal_id];
            if (offsetY != 0)
            {
                newValueY = enemyImages[0].height / offsetY;
                enemies[0].transform.FindChild("ParentEnemy").localPosition +=
                new Vector3(0, newValueY, 0);
            }

            spriteSelectedTargetEnemy[0].width = 280;
            spriteSelectedTargetEnemy[0].height = 104;
            shadow[0].width = 280;
            shadow[0].height = 37;
            bossBoxCollider.size = new Vector3(200,200, 0);

            // Collects the Defend icon and every state icon so they can be spread out around the
            // larger boss image.
            List<Transform> objectsToResize = new List<Transform>();

            objectsToResize.Add(enemies[0].transform.FindChild("Defend"));

            Transform parentStates = enemies[0].transform.FindChild("States");
            for (int i = 0; i < parentStates.childCount; i++)
            {
                objectsToResize.Add(parentStates.GetChild(i).transform);
            }

            foreach(Transform transformAux in objectsToResize)
            {
                Vector3 localPosition = transformAux.localPosition;
                // For example, a state icon at local (10, 20) moves to (20, 27.2), and its scale
                // grows by 1.5.
                localPosition.x *= 2;
                localPosition.y *= 1.36f;
                transformAux.localPosition = localPosition;
                transformAux.localScale *= 1.5f;
            }
        }
        else
        {
            // In a normal fight, slot 0 goes back to the standard 140-unit size with the small
            // target sprite and a smaller collider; the other slots are never resized here.
            enemyImages[0].width = 140;
            enemyImages[0].height = 140;

            selectedTargetEnemy[0].transform.localPosition = Vector3.zero;
            spriteSelectedTargetEnemy[0].spriteName = "targetEnemyL";
            spriteSelectedTargetEnemy[0].width = 140;
            spriteSelectedTargetEnemy[0].height = 52;
            bossBoxCollider.size = new Vector3(100, 100, 0);
        }

        // The integer overload excludes the upper bound, so this is 0 or 1, selecting layout A or
        // B.
        int indexRandomPosition = Random.Range(0, 2);

        // Every slot index is queued, including slots with no enemy, so appearEnemies can hide the
        // unused ones; images are only assigned to slots that have an enemy.
        List<int> listIndexesEnemies = new List<int>();
        for (int i = 0; i < enemies.Length; i++)
        {
            listIndexesEnemies.Add(i);
            if (i < Singleton<Current_quest>.Instance.Quest.Combat.Enemies.Count)
            {
                Singleton<ResourceManager>.Instance.setRunemalImage(enemyImages[i], Singleton<Current_quest>.Instance.Quest.Combat.Enemies[i].Runemal_id, ResourceManager.RunemalImageType.LARGE);
            }
        }
        StartCoroutine(appearEnemies(indexRandomPosition, listIndexesEnemies));
    }

    /// <summary>
    /// Each pass takes a random remaining slot. Unused slots are deactivated at a cost of one
    /// frame; real enemies are placed, get an entry effect and sound, fade in, have their shadow,
    /// marker and life bar positioned, and then 0.5 s passes before the next one.
    /// </summary>
    private IEnumerator appearEnemies(int indexRandomPosition, List<int> listIndexesEnemies)
    {
        while (listIndexesEnemies.Count > 0)
        {
            // Random.Range excludes Count, so any remaining entry can be chosen; Remove works by
            // value, which is fine because each slot index appears once.
            int i = listIndexesEnemies[Random.Range(0, listIndexesEnemies.Count)];
            listIndexesEnemies.Remove(i);

            if (i < Singleton<Current_quest>.Instance.Quest.Combat.Enemies.Count)
            {
                setEnemyPosition(
                    Singleton<Current_quest>.Instance.Quest.Combat.Is_boss,
                    indexRandomPosition,
                    i);
                int indexPrefabEntries;
                if (Singleton<Current_quest>.Instance.Quest.Combat.Is_boss && i == 0)
                {
                    indexPrefabEntries = 0;
                }
                else
                {
                    indexPrefabEntries = (int)Singleton<Current_quest>.Instance.Quest.Combat.Enemies[i].Element;
                }
                // The entry effect is spawned at the slot's world position after setEnemyPosition
                // has moved it.
                GameObject entry = Instantiate(prefabsEntries[indexPrefabEntries], enemies[i].transform.position, Quaternion.identity) as GameObject;

                //Sonido y espera de la animación de entrada
                if (indexPrefabEntries == 0)
                {
                    Singleton<AudioManager>.Instance.playSFX("aparicion_boss");
                    // Waits for the MagicCircle particle system's start delay, so the boss fades
                    // in only once the effect has begun.
                    yield return new WaitForSeconds(entry.transform.FindChild("MagicCircle").GetComponent<ParticleSystem>().startDelay);
                }
                else
                {
                    Singleton<AudioManager>.Instance.playSFX(nameSoundsEntries[(int)Singleton<Current_quest>.Instance.Quest.Combat.Enemies[i].Element]);
                }

                StartCoroutine(animationAppearEnemy(enemyImages[i], shadow[i]));

                Singleton<ResourceManager>.Instance.setRunemalImage(enemyImages[i], Singleton<Current_quest>.Instance.Quest.Combat.Enemies[i].Runemal_id, ResourceManager.RunemalImageType.LARGE);
                
                // The bar starts at the current fraction of HP; for example, Hp 30 with
                // Default_hp_level 120 gives 0.25.
                lifeBar[i].value =
                    (float)Singleton<Current_quest>.Instance.Quest.Combat.Enemies[i].Hp /
                    (float)Singleton<Current_quest>.Instance.Quest.Combat.Enemies[i].Default_hp_level;

                // Both tables are indexed by Runemal_id, so an id beyond their length throws here.
                float[] offsetsX = { 0,-13,0,0,0,0,0,0,-3.1f,-14.1f,8,0,0,0,-8,-3,0,0,0,-2,0,-13f,-13f,-12,-20,12,-21,0,-10,-7,0,-1,0,0,7,0,0,-15,20,5f,0,13,-2,10,0,-15,-11,-9.35f,-4,0,10,20,0,0,12,0,0,-7f,-7f,0,-4,15,0,5,-10,13,-8,0,5,8,-8,0,0,17,8,2,0,0,-11 };
                float[] offsetsY = { 0,47,64.8f,65.1f,68,61.5f,67.7f,65f,63.5f,60.2f,70.5f,54,44,39.55f,40.2f,66.5f,67,67f,67f,41,66f,
                                    67f,39,31,41,61,78.5f, 75f, 53, 55, 50, 68, 67, 62.5f, 63.5f, 62.3f, 62.5f, 64.5f, 64.5f, 65.5f, 36, 63, 65.5f, 65, 65.7f, 65, 64.5f, 61.33f, 60.5f, 65, 61, 68, 65.5f, 61, 65, 66, 66, 60, 66.5f,
                                    65, 65, 63.8f, 64, 66, 68, 64, 66, 63, 62, 61, 63, 63.4f, 50, 62, 65, 58, 0, 0, 59 };
                int idEnemie = Singleton<Current_quest>.Instance.Quest.Combat.Enemies[i].Runemal_id;
                // Subtracts from the current local position, so the shift adds to wherever the
                // prefab left the shadow. For example, id 1 moves it by +13 on x and −47 on y.
                shadow[i].transform.localPosition -= new Vector3(offsetsX[idEnemie], offsetsY[idEnemie], 0);
                // The marker is shifted by 7 less on y than the shadow, so it ends 7 units higher
                // relative to its own starting point.
                selectedTargetEnemy[i].transform.localPosition -= new Vector3(offsetsX[idEnemie], offsetsY[idEnemie] - 7, 0);

                if (Singleton<Current_quest>.Instance.Quest.Combat.Is_boss && i == 0)
                {
                    // The boss slot's shadow and marker positions are doubled on every axis after
                    // the offset, to match the enlarged image.
                    float variation = 2;
                    Vector3 localPositionShadow = shadow[i].transform.localPosition;
                    shadow[i].transform.localPosition = new Vector3(localPositionShadow.x * variation, localPositionShadow.y * variation, localPositionShadow.z * variation);
                    Vector3 localPositionSelectedTargetEenemy = selectedTargetEnemy[i].transform.localPosition;
                    selectedTargetEnemy[i].transform.localPosition = new Vector3(localPositionSelectedTargetEenemy.x * variation, localPositionSelectedTargetEenemy.y * variation, localPositionSelectedTargetEenemy.z * variation);
                }

                // The life bar follows the shadow; for the boss it also gets the same newValueY
                // lift that was given to ParentEnemy.
                lifeBar[i].transform.localPosition = shadow[i].transform.localPosition;

                if (Singleton<Current_quest>.Instance.Quest.Combat.Is_boss && i == 0)
                {
                    lifeBar[0].transform.localPosition += new Vector3(0, newValueY, 0);
                }

                StartCoroutine(playAnimationWithRandomDelay(Singleton<Current_quest>.Instance.Quest.Combat.Is_boss, i));
                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                enemies[i].SetActive(false);
                yield return null;
            }
        }
    }

    /// <summary>
    /// Fades the image and shadow from 0 to 1 at 1.5 per second, which is about 0.67 s of frame
    /// time, stepping through PauseCoroutine's yieldForPause each frame; it finishes by setting
    /// exactly 1.
    /// </summary>
    private IEnumerator animationAppearEnemy(UITexture textureEnemy, UISprite shadow)
    {
        textureEnemy.alpha = 0;
        shadow.alpha = 0;
        while (textureEnemy.alpha < 1)
        {
            textureEnemy.alpha = Mathf.MoveTowards(textureEnemy.alpha, 1, 1.5f * Time.deltaTime);
            shadow.alpha = Mathf.MoveTowards(shadow.alpha, 1, 1.5f * Time.deltaTime);
            yield return StartCoroutine(Singleton<PauseCoroutine>.Instance.yieldForPause());
        }
        textureEnemy.alpha = 1;
        shadow.alpha = 1;
    }

    private IEnumerator playAnimationWithRandomDelay(bool bossCombat, int index)
    {
        // A random 0.1 to 1.2 s wait staggers when each slot starts its idle loop.
        yield return new WaitForSeconds(Random.Range(0.1f, 1.2f));
        if (bossCombat && index == 0)
        {
            enemyAnimations[index].Play("IdleBoss");
        }
        else
        {
            enemyAnimations[index].Play("Idle");
        }
    }    

    /// <summary>
    /// Moves the slot's parent, not the enemy object itself. The row is the enemy count minus one;
    /// for example, with 4 enemies on layout B, slot 2 goes to enemyPositionsB3[2] = (78, 20, 0).
    /// </summary>
    private void setEnemyPosition(bool bossCombat, int indexRandomPosition, int indexEnemy)
    {
        int dimIndex = Singleton<Current_quest>.Instance.Quest.Combat.Enemies.Count - 1;
        if (!bossCombat)
        {
            enemies[indexEnemy].transform.parent.localPosition =
            enemyPositions[indexRandomPosition][dimIndex][indexEnemy];
        }
        else
        {
            enemies[indexEnemy].transform.parent.localPosition = enemyPositionsBossCombat[indexEnemy];
        }
    }

    /// <summary>
    /// On deselect, oscurecer runs first so the cover is rebuilt before the marker is hidden.
    /// </summary>
    public void setEnemyRunemalAsSelected(int index, bool value)
    {
        // SOUND
        if (value)
        {
            Singleton<AudioManager>.Instance.playSFX("seleccionar_target_ataque");
        }
        else
        {
            oscurecer();
            Singleton<AudioManager>.Instance.playSFX("target_remove");
        }

        selectedTargetEnemy[index].SetActive(value);
    }

    /// <summary>
    /// Clears only the markers chosen by the active team runemal, and only when its chosen ability
    /// targets enemies; -1 means no active runemal, no ability or an empty target entry, and those
    /// cases are skipped.
    /// </summary>
    public void hideSelectedTargets()
    {
        if (stateChooseAbilities.indexActiveRunemal != -1)
        {
            int posAbility = stateChooseAbilities.indexChoosedAbility[stateChooseAbilities.indexActiveRunemal];
            if (posAbility != -1)
            {
                Ability ability = Singleton<User>.Instance.Team[stateChooseAbilities.indexActiveRunemal].Abilities[posAbility];
                if (ability.abilityAgainstEnemies())
                {
                    for (int i = 0; i < stateChooseAbilities.indexSelectedTargets[stateChooseAbilities.indexActiveRunemal].Length; i++)
                    {
                        int posTarget = stateChooseAbilities.indexSelectedTargets[stateChooseAbilities.indexActiveRunemal][i];
                        if (posTarget != -1)
                        {
                            selectedTargetEnemy[posTarget].SetActive(false);
                        }
                    }
                }
            }
        }
    }

    public void showIsDefending(int index)
    {
        defend[index].SetActive(true);
    }

    /// <summary>
    /// Only enemies with Hp above 0 have their defend icon hidden.
    /// </summary>
    public void hideIsDefending()
    {
        for (int i = 0; i < Singleton<Current_quest>.Instance.Quest.Combat.Enemies.Count; i++)
        {
            if (Singleton<Current_quest>.Instance.Quest.Combat.Enemies[i].Hp > 0)
            {
                defend[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Puts the state's sprite on the first inactive icon slot and stops there; if every slot is
    /// active, no icon is added. VIEW_INFO still shows the life bar either way, and STEALTH dims
    /// the image to 0.7 alpha.
    /// </summary>
    public void showTargetState(int index, Runemal.enum_type_state state)
    {
        bool fin = false;
        for (int j = 0; j < spritesStates[index].Length && !fin; j++)
        {
            if (!spritesStates[index][j].gameObject.activeSelf)
            {
                fin = true;
                spritesStates[index][j].spriteName = Runemal.translateFromStateToSpriteName(state);
                spritesStates[index][j].gameObject.SetActive(true);

                //Steal es especial. Es un estado que oscurecer al runemal.
                if (state == Runemal.enum_type_state.STEALTH)
                {
                    enemyImages[index].alpha = 0.7f;
                }
            }
        }

        if (state == Runemal.enum_type_state.VIEW_INFO)
        {
            lifeBar[index].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Finds the first icon slot whose sprite name matches the state, then closes the gap.
    /// </summary>
    public void hideState(int indexRunemal, Runemal.enum_type_state state)
    {
        int i = 0;
        int position = -1;

        while(i < spritesStates[indexRunemal].Length && position == -1)
        {
            if(spritesStates[indexRunemal][i].spriteName == Runemal.translateFromStateToSpriteName(state))
            {
                position = i;
            }

            i++;
        }

        if (position > -1)
        {
            // Shifts the later active icons one slot left and then hides the last one, so active
            // icons stay packed at the front.
            for (int j = position; j < spritesStates[indexRunemal].Length - 1; j++)
            {
                if (spritesStates[indexRunemal][j + 1].gameObject.activeSelf)
                {
                    spritesStates[indexRunemal][j].spriteName = spritesStates[indexRunemal][j + 1].spriteName;
                }
                else
                {
                    spritesStates[indexRunemal][j].gameObject.SetActive(false);
                    // Setting j to the last index ends the loop once an inactive slot is reached.
                    j = spritesStates[indexRunemal].Length - 1;
                }
            }
            // For example, with 4 slots showing A, B and C, hiding A copies B into slot 0 and C
            // into slot 1, hides slot 2, and then this line hides slot 3, leaving B and C.
            spritesStates[indexRunemal][spritesStates[indexRunemal].Length - 1].gameObject.SetActive(false);

            if (state == Runemal.enum_type_state.STEALTH)
            {
                enemyImages[indexRunemal].alpha = 1;
            }
        }

        if (state == Runemal.enum_type_state.VIEW_INFO)
        {
            lifeBar[indexRunemal].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Entry point that starts the bar animation as a coroutine, so callers need not manage it.
    /// </summary>
    public void refreshEnemiesHp(int index, int hp)
    {
        StartCoroutine(coroutineRefreshEnemiesHp(index, hp));
    }

    /// <summary>
    /// Waits its turn on the slot's flag, then moves the bar to hp / Default_hp_level.
    /// </summary>
    public IEnumerator coroutineRefreshEnemiesHp(int index, int hp)
    {
        while (semsCoroutineRefreshEnemiesHp[index])
        {
            yield return StartCoroutine(Singleton<PauseCoroutine>.Instance.yieldForPause());
        }

        semsCoroutineRefreshEnemiesHp[index] = true;

        float lifeNewValue = (float)hp / Singleton<Current_quest>.Instance.Quest.Combat.Enemies[index].Default_hp_level;
        float lifeOldValue = lifeBar[index].value;

        float difference = Mathf.Abs(lifeNewValue - lifeOldValue);
        // Speed is set so the bar covers any distance in 0.5 s of frame time. For example, going
        // from 0.8 to 0.3 gives a speed of 1 per second; if nothing changes, the loop below is
        // skipped.
        float speed = difference / 0.5f;

        while (lifeNewValue != lifeBar[index].value)
        {
            lifeBar[index].value = Mathf.MoveTowards(lifeBar[index].value, lifeNewValue, speed * Time.deltaTime);
            yield return StartCoroutine(Singleton<PauseCoroutine>.Instance.yieldForPause());
        }

        // Death plays only after the bar has drained, and it runs as its own coroutine, so the HP
        // flag is cleared right away.
        if (hp == 0)
        {
            StartCoroutine(showDiedRunemal(index));
        }

        semsCoroutineRefreshEnemiesHp[index] = false;
    }

    /// <summary>
    /// Waits for any revival to end, then fades the image and every UISprite under its parent
    /// (inactive ones included) at 1.2 per second. After that it plays the death sound, spawns
    /// prefabDeath, and deactivates the slot, clearing its state icons.
    /// </summary>
    private IEnumerator showDiedRunemal(int index)
    {
        while (semShowReviveRunemal)
        {
            yield return StartCoroutine(Singleton<PauseCoroutine>.Instance.yieldForPause());
        }

        semShowDiedRunemal = true;
        UITexture texture = enemyImages[index];
        UISprite[] spritesInChildren = texture.transform.parent.GetComponentsInChildren<UISprite>(true);

        lifeBar[index].gameObject.SetActive(false);

        while (texture.alpha > 0)
        {
            texture.alpha = Mathf.MoveTowards(texture.alpha, 0, 1.2f * Time.deltaTime);
            for(int i = 0; i < spritesInChildren.Length; i++)
            {
                spritesInChildren[i].alpha = texture.alpha;
            }
            yield return StartCoroutine(Singleton<PauseCoroutine>.Instance.yieldForPause());
        }

        Singleton<AudioManager>.Instance.playSFX("enemy_death");
        Instantiate(prefabDeath, enemies[index].gameObject.transform.position, Quaternion.identity);
        enemies[index].gameObject.SetActive(false);
        gameObjectsStates[index].SetActive(false);
        foreach (UISprite sprite in spritesStates[index])
        {
            // Icon names are cleared so hideState can no longer match states that were left on a
            // dead enemy.
            sprite.spriteName = string.Empty;
            sprite.gameObject.SetActive(false);
        }
        
        semShowDiedRunemal = false;
    }

    /// <summary>
    /// Public IEnumerator, so the caller has to start it as a coroutine. It waits for any death
    /// fade, reactivates the slot with its defend icon hidden, fades everything back in from its
    /// current alpha, and restarts the idle animation.
    /// </summary>
    public IEnumerator showReviveRunemal(int index)
    {
        while (semShowDiedRunemal)
        {
            yield return StartCoroutine(Singleton<PauseCoroutine>.Instance.yieldForPause());
        }

        semShowReviveRunemal = true;
        UITexture texture = enemyImages[index];
        UISprite[] spritesInChildren = texture.transform.parent.GetComponentsInChildren<UISprite>(true);
        enemies[index].gameObject.SetActive(true);
        defend[index].SetActive(false);
        gameObjectsStates[index].SetActive(true);

        while (texture.alpha < 1)
        {
            texture.alpha = Mathf.MoveTowards(texture.alpha, 1, 1.2f * Time.deltaTime);
            for (int i = 0; i < spritesInChildren.Length; i++)
            {
                spritesInChildren[i].alpha = texture.alpha;
            }
            yield return StartCoroutine(Singleton<PauseCoroutine>.Instance.yieldForPause());
        }

        StartCoroutine(playAnimationWithRandomDelay(Singleton<Current_quest>.Instance.Quest.Combat.Is_boss, index));

        semShowReviveRunemal = false;
    }

    /// <summary>
    /// Starts from the team's active widgets and adds the widgets of each active enemy that is not
    /// in STEALTH, then passes the list to the cover manager. The activeSelf test comes first, so
    /// Enemies is never read for a slot that is hidden, such as the unused ones deactivated by
    /// appearEnemies.
    /// </summary>
    public void oscurecer()
    {
        widgets = visualTeamRunemal.getWidgetsActiveRunemal();
        for (int i = 0; i < enemyImages.Length; i++)
        {
            if (enemies[i].activeSelf && !Singleton<Current_quest>.Instance.Quest.Combat.Enemies[i].States.Contains(Runemal.enum_type_state.STEALTH))
            {
                addWidgetsOverCover(i);
            }
        }

        scriptCoverTargetablesRunemalsManager.widgetsOverCover(widgets);
    }

    /// <summary>
    /// Adds every widget of slot i: target marker, shadow, image, defend icon, all state icons and
    /// the life bar.
    /// </summary>
    private void addWidgetsOverCover(int i)
    {
        widgets.Add(spriteSelectedTargetEnemy[i]);
        widgets.Add(shadow[i]);
        widgets.Add(enemyImages[i]);
        widgets.Add(defend[i].GetComponent<UIWidget>());
        foreach (UISprite sprite in spritesStates[i])
        {
            widgets.Add(sprite);
        }
        widgets.Add(lifeBar[i].GetComponent<UIWidget>());
    }
}
