/*
 * Drives the combat screen's visuals. initialize sets up the team slots, the quest background, the
 * energy counters and the combat meter. It then starts a chain of coroutines: the meter advances
 * to the current combat, the boss marker animates when the combat is a boss fight, and control
 * passes to visualEnemiesRunemal.initialize. Energy changes refresh the counters and spawn prefabs
 * that rise and fade. Every animation loop advances one step per yield of
 * PauseCoroutine.yieldForPause, and two steps wait on Tutorial states before going on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VisualCombat : MonoBehaviour {
    public Tutorial scriptTutorial;
    public VisualTeamRunemal visualTeamRunemal;
    public VisualEnemiesRunemal visualEnemiesRunemal;
    public Transform transformTeam;
    public UITexture backgroundQuest;
    public GameObject energy;
    public Transform parentPrefabShowAddedEnergy;
    public GameObject prefabShowAddedEnergy;
    public Transform parentPrefabsShowEnergy;
    public GameObject prefabShowEnergy;
    /// <summary>
    /// Indexed by zero-based energy type, in the same order as energyQuantitiesLabels; showEnergy
    /// picks its effect prefab from here.
    /// </summary>
    public GameObject[] prefabsShowEnergy;
    /// <summary>
    /// Rebuilt in initialize from the energy object's children, so anything assigned in the
    /// inspector is replaced; element k comes from the child named k+1.
    /// </summary>
    public UILabel[] energyQuantitiesLabels;
    public UILabel[] energyQuantitiesBackgroundLabels;
    public GameObject combatMeter;
    public Transform transformCombatMeterBoss;
    public Transform transformCombatMeterBattle;
    public Transform parentClonedCombatMeterBattle;
    public GameObject prefabCombatMeterBattle;
    public UISprite spriteCombatMeterBar;
    /// <summary>
    /// Vertical gap between meter markers, set only when the quest has more than one combat.
    /// </summary>
    private float distanceBetweenCombatMeterBattles;
    public GameObject buttonConfirmChoosedAbilities;
    public UIWidget widgetButtonConfirmChoosedAbilities;
    public UISprite spriteButtonSettings;
    /// <summary>
    /// Busy flag shared by the two confirm-button coroutines. Each waits until it is false, holds
    /// it for its whole run and clears it at the end, so a grow and a shrink queue up instead of
    /// both changing the width.
    /// </summary>
    private bool semRunningCoroutineButtonConfirmChoosedAbilities;

    public void initialize () {
        //initialize the team gobject
        for(int i = 0; i < transformTeam.childCount; i++){
            // Every child slot is initialized, but the second argument is true only for indices
            // below the team size; with 4 slots and a 3-member team, slot 3 gets false.
            visualTeamRunemal.initialize(i, (i < Singleton<User>.Instance.Team.Count));
        }
        //set the background picture of the quest
        string path = "BackgroundsQuests/";
        path += ((int)Singleton<Current_quest>.Instance.Quest.Background_quest).ToString();
        path += ".bytes";
        Singleton<ResourceManager>.Instance.setImage(backgroundQuest, path);
        //set the quantity of each type of energy next to the gui general buttons (energy gui)
        energyQuantitiesLabels = new UILabel[energy.transform.childCount];
        energyQuantitiesBackgroundLabels = new UILabel[energy.transform.childCount];
        // Children must be named "1" up to childCount, each holding a Quantity label that itself
        // has a Background label child; both labels start with the same quantity.
        for(int i = 1; i <= energy.transform.childCount; i++){
            energyQuantitiesLabels[i-1] = energy.transform.FindChild(i.ToString()).FindChild("Quantity").GetComponent<UILabel>();
            energyQuantitiesLabels[i-1].text = CombatData.energyQuantities[i-1].ToString();
            energyQuantitiesBackgroundLabels[i-1] = energyQuantitiesLabels[i-1].transform.FindChild("Background").GetComponent<UILabel>();
            energyQuantitiesBackgroundLabels[i-1].text = CombatData.energyQuantities[i-1].ToString();
        }
        //hide/show the "CombatMeterBoss"
        if(Singleton<Current_quest>.Instance.Quest.Num_combats <= 1){
            for(int i = 0; i < combatMeter.transform.childCount; i++){
                if(combatMeter.transform.GetChild(i).name == "CombatMeterBoss"){
                    combatMeter.transform.GetChild(i).localPosition = new Vector3(0, 60, 0);
                }
                else{
                    combatMeter.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
        else{
            combatMeter.SetActive(true);
            for(int i = 0; i < combatMeter.transform.childCount; i++){
                combatMeter.transform.GetChild(i).gameObject.SetActive(true);
            }
            //create the total combats meter
            distanceBetweenCombatMeterBattles = (transformCombatMeterBoss.localPosition.y - transformCombatMeterBattle.localPosition.y) / (Singleton<Current_quest>.Instance.Quest.Num_combats-1);
            // Only the middle combats get clones: with four combats over 300 units, at 100 and 200. Each clone is
            // named by its index, and fillCombatMeterBarAndInitializeEnemies finds them by that
            // name.
            for(int i = 1; i < Singleton<Current_quest>.Instance.Quest.Num_combats - 1; i++){
                GameObject clone = Instantiate(prefabCombatMeterBattle, new Vector3(0, (i * distanceBetweenCombatMeterBattles), 0), Quaternion.identity) as GameObject;
                clone.name = i.ToString();
                clone.transform.parent = parentClonedCombatMeterBattle;
                clone.transform.localScale = Vector3.one;
                // Set again after parenting because the instantiate position is in world space,
                // while the marker's place on the meter is its local position.
                clone.transform.localPosition = new Vector3(0, (i * distanceBetweenCombatMeterBattles), 0);
                clone.GetComponent<UIWidget>().depth = 3;
            }
        }
        // Combat 0 has no previous step to animate, so the bar starts empty and the boss step runs
        // at once, without draining the bar.
        if(Singleton<Current_quest>.Instance.Current_combat == 0){
            spriteCombatMeterBar.fillAmount = 0;
            StartCoroutine(animationCombatMeterBossAndInitializeEnemies(false));
        }
        else{
            StartCoroutine(fillCombatMeterBarAndInitializeEnemies());
        }
    }

    public void showEnergy (int index) { //index = 1-5
        // Callers pass 1 to 5, and this converts it to the zero-based index used by every array
        // below.
        index--;
        // Spawns the type's effect prefab at the counter's world position.
        GameObject prefabShowEnergyInstance = Instantiate(prefabsShowEnergy[index], energyQuantitiesLabels[index].gameObject.transform.position, Quaternion.identity) as GameObject;
        prefabShowEnergyInstance.transform.parent = parentPrefabsShowEnergy;
        // Counters show at most two digits, so any amount above 99 is shown as "+99".
        if(CombatData.energyQuantities[index] <= 99){
            energyQuantitiesLabels[index].text = CombatData.energyQuantities[index].ToString();
            energyQuantitiesBackgroundLabels[index].text = CombatData.energyQuantities[index].ToString();
        }
        else{
            energyQuantitiesLabels[index].text = "+99";
            energyQuantitiesBackgroundLabels[index].text = "+99";
        }
    }

    public void showAllEnergy (bool[] indexModifiedEnergy) {
        // Reads entries 1 to 5, so the array needs at least six elements, and element 0 is never
        // read.
        for(int i = 1; i <= 5; i++){
            if(indexModifiedEnergy[i]){
                showEnergy(i);
            }
        }
    }

    public void showAddedEnergy (Transform transform, string countAddedEnergy, Color color, bool failedClick) {
        StartCoroutine(coroutineShowAddedEnergy(transform, countAddedEnergy, color, failedClick));
    }

    public IEnumerator coroutineShowAddedEnergy (Transform transform, string countAddedEnergy, Color color, bool failedClick) {
        // Plain Color.blue is swapped for a lighter blue; any other color is used as given.
        if(color == Color.blue){
            color = new Color(0.3764f, 0.8274f, 0.9137f);
        }
        GameObject prefabShowAddedEnergyInstance = Instantiate(prefabShowAddedEnergy, transform.position, Quaternion.identity) as GameObject;
        prefabShowAddedEnergyInstance.transform.parent = parentPrefabShowAddedEnergy;
        OnClickButtonPauseGame.listGameObjectsParticles.Add(prefabShowAddedEnergyInstance);
        UILabel[] labels = new UILabel[2];
        labels[0] = prefabShowAddedEnergyInstance.GetComponent<UILabel>();
        // The root label and its first child's label show the same text; only the root label gets
        // the color.
        labels[1] = prefabShowAddedEnergyInstance.transform.GetChild(0).GetComponent<UILabel>();
        // A failed click uses font size 50 with no letter spacing.
        if(failedClick){
            foreach(UILabel label in labels){
                label.fontSize = 50;
                label.spacingX = 0;
            }
        }
        labels[0].text = countAddedEnergy;
        labels[1].text = countAddedEnergy;
        labels[0].color = color;
        float alpha = 1;
        // Alpha drops by 1.2 per second, so the text fades over about 0.83 seconds while rising
        // one local unit per step; then the instance is destroyed.
        while(alpha > 0){
            alpha = Mathf.MoveTowards(alpha, 0, 1.2f * Time.deltaTime);
            labels[0].alpha = alpha;
            labels[1].alpha = alpha;
            prefabShowAddedEnergyInstance.transform.localPosition = prefabShowAddedEnergyInstance.transform.localPosition + new Vector3(0, 1, 0);
            yield return StartCoroutine(Singleton<PauseCoroutine>.Instance.yieldForPause());
        }
        Object.Destroy(prefabShowAddedEnergyInstance);
    }

    private IEnumerator fillCombatMeterBarAndInitializeEnemies () {
        // Holds until the tutorial leaves the state where the player must click the second-combat
        // text.
        while(scriptTutorial.stateTutorial == Tutorial.StatesTutorial.hasToClickTutorialTextShowSecondCombat){
            yield return StartCoroutine(Singleton<PauseCoroutine>.Instance.yieldForPause());
        }
        float valueToFillCompletely = transformCombatMeterBoss.localPosition.y - transformCombatMeterBattle.localPosition.y;
        float valuePreviousCombat;
        // Combat 1 starts from the fixed first battle marker; later combats start from the clone
        // named after the previous combat index.
        if(Singleton<Current_quest>.Instance.Current_combat == 1){
            valuePreviousCombat = transformCombatMeterBattle.localPosition.y;
        } else {
            valuePreviousCombat = parentClonedCombatMeterBattle.FindChild((Singleton<Current_quest>.Instance.Current_combat-1).ToString()).localPosition.y;
        }
        float valueNextCombat;
        // The last combat fills up to the boss marker, a ratio of 1; otherwise the target is the
        // clone named after the current combat.
        if(Singleton<Current_quest>.Instance.Current_combat == Singleton<Current_quest>.Instance.Quest.Num_combats-1){
            valueNextCombat = valueToFillCompletely;
        } else {
            valueNextCombat = parentClonedCombatMeterBattle.FindChild(Singleton<Current_quest>.Instance.Current_combat.ToString()).localPosition.y;
        }
        // Fill is a ratio of marker height to the full span. With four combats over 300 units, going from combat 1
        // to 2 moves the fill from 100/300 to 200/300.
        spriteCombatMeterBar.fillAmount = valuePreviousCombat / valueToFillCompletely;
        // Stops within 0.1 of the target and then snaps to it exactly. Two-combat quests fill at
        // 0.45 per second and longer ones at 0.22, so a one-third step takes about (1/3 - 0.1) /
        // 0.22, roughly one second, before the snap.
        while(Mathf.Abs(spriteCombatMeterBar.fillAmount - (valueNextCombat / valueToFillCompletely)) > 0.1f){
            if(Singleton<Current_quest>.Instance.Quest.Num_combats == 2){
                spriteCombatMeterBar.fillAmount = Mathf.MoveTowards(spriteCombatMeterBar.fillAmount, valueNextCombat / valueToFillCompletely, 0.45f * Time.deltaTime);
            }
            else{
                spriteCombatMeterBar.fillAmount = Mathf.MoveTowards(spriteCombatMeterBar.fillAmount, valueNextCombat / valueToFillCompletely, 0.22f * Time.deltaTime);
            }
            yield return StartCoroutine(Singleton<PauseCoroutine>.Instance.yieldForPause());
        }
        spriteCombatMeterBar.fillAmount = valueNextCombat / valueToFillCompletely;
        // The bar has just been filled, so the boss step is told to drain it.
        StartCoroutine(animationCombatMeterBossAndInitializeEnemies(true));
    }

    private IEnumerator animationCombatMeterBossAndInitializeEnemies (bool emptyBar) {
        // Holds until the tutorial leaves the state where the player must click the text that
        // shows the Daeva.
        while(scriptTutorial.stateTutorial == Tutorial.StatesTutorial.hasToClickTutorialTextShowDaeva){
            yield return StartCoroutine(Singleton<PauseCoroutine>.Instance.yieldForPause());
        }
        // Non-boss combats skip all meter animation and go straight to enemy initialization.
        if(Singleton<Current_quest>.Instance.Quest.Combat.Is_boss){
            if(emptyBar){
                //disappear the combat meter bar
                spriteCombatMeterBar.transform.localScale = new Vector3(1, -1, 1);
                while(spriteCombatMeterBar.fillAmount > 0){
                    spriteCombatMeterBar.fillAmount = Mathf.MoveTowards(spriteCombatMeterBar.fillAmount, 0, 6 * Time.deltaTime);
                    yield return StartCoroutine(Singleton<PauseCoroutine>.Instance.yieldForPause());
                }
                //disappear the combat meter sprites
                List<UISprite> aux = new List<UISprite>();
                for(int i = 0; i < combatMeter.transform.childCount; i++){
                    if(combatMeter.transform.GetChild(i).name != "CombatMeterBoss"){
                        if(combatMeter.transform.GetChild(i).name == "ParentClonedCombatMeterBattle"){
                            Transform parentClonedCombatMeterBattle = combatMeter.transform.GetChild(i);
                            for(int j = 0; j < parentClonedCombatMeterBattle.childCount; j++){
                                aux.Add(parentClonedCombatMeterBattle.GetChild(j).GetComponent<UISprite>());
                            }
                        }
                        else{
                            aux.Add(combatMeter.transform.GetChild(i).GetComponent<UISprite>());
                        }
                    }
                }
                float alpha = 1;
                while(alpha > 0){
                    alpha = Mathf.MoveTowards(alpha, 0, 6 * Time.deltaTime);
                    foreach(UISprite sprite in aux){
                        sprite.alpha = alpha;
                    }
                    yield return StartCoroutine(Singleton<PauseCoroutine>.Instance.yieldForPause());
                }
            }
            //the meter boss move from bar position and stay in front of the enemy
            float scale = transform.localScale.x;
            // The loop ends when the marker is within 0.0005 of the boss enemy's recorded global
            // position, while each step eases it toward the fixed point (0, 0.6, 0).
            while(Vector3.Distance(transformCombatMeterBoss.position, VisualEnemiesRunemal.enemyGlobalPositionBossCombat) > 0.0005f){
                transformCombatMeterBoss.position = Vector3.Lerp(transformCombatMeterBoss.position, new Vector3(0, 0.6f, 0), 6 * Time.deltaTime);
                scale = Mathf.MoveTowards(scale, 4.5f, 3 * Time.deltaTime);
                transformCombatMeterBoss.localScale = new Vector3(scale, scale, 1);
                yield return StartCoroutine(Singleton<PauseCoroutine>.Instance.yieldForPause());
            }
            // Once the marker is in place it is hidden.
            transformCombatMeterBoss.gameObject.SetActive(false);
        }
        // Runs for every combat, boss or not, as the last step of the meter sequence.
        visualEnemiesRunemal.initialize();
    }

    public IEnumerator animationButtonConfirmChoosedAbilities () {
        // Waits out any grow or shrink that is already running.
        while(semRunningCoroutineButtonConfirmChoosedAbilities){
            yield return StartCoroutine(Singleton<PauseCoroutine>.Instance.yieldForPause());
        }
        semRunningCoroutineButtonConfirmChoosedAbilities = true;
        buttonConfirmChoosedAbilities.SetActive(true);
        while(widgetButtonConfirmChoosedAbilities.width < 126){
            // Width grows at 420 per second and is cast to int; the assignment after the loop pins
            // it to exactly 126 before the Inside child is shown.
            widgetButtonConfirmChoosedAbilities.width = (int) Mathf.MoveTowards(widgetButtonConfirmChoosedAbilities.width, 126, 420 * Time.deltaTime);
            yield return StartCoroutine(Singleton<PauseCoroutine>.Instance.yieldForPause());
        }
        widgetButtonConfirmChoosedAbilities.width = 126;
        buttonConfirmChoosedAbilities.transform.FindChild("Inside").gameObject.SetActive(true);
        semRunningCoroutineButtonConfirmChoosedAbilities = false;
    }

    public IEnumerator returnToDefaultValuesButtonConfirmChoosedAbilities (bool disable) {
        while(semRunningCoroutineButtonConfirmChoosedAbilities){
            yield return StartCoroutine(Singleton<PauseCoroutine>.Instance.yieldForPause());
        }
        semRunningCoroutineButtonConfirmChoosedAbilities = true;
        // Inside is hidden before the shrink starts, the reverse of the grow order.
        buttonConfirmChoosedAbilities.transform.FindChild("Inside").gameObject.SetActive(false);
        while(widgetButtonConfirmChoosedAbilities.width > 84){
            widgetButtonConfirmChoosedAbilities.width = (int) Mathf.MoveTowards(widgetButtonConfirmChoosedAbilities.width, 84, 420 * Time.deltaTime);
            yield return StartCoroutine(Singleton<PauseCoroutine>.Instance.yieldForPause());
        }
        // The button is deactivated only when asked; otherwise it stays visible at the narrow
        // width of 84.
        if(disable){
            buttonConfirmChoosedAbilities.SetActive(false);
        }
        semRunningCoroutineButtonConfirmChoosedAbilities = false;
    }
}
