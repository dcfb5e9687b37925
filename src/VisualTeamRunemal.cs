/*
 * Drives the combat UI for the player's team: portraits, life bars, state icons, ticks and defend
 * markers for each team slot, plus the information panel and ability buttons for the runemal whose
 * turn it is. Awake caches components by child name into arrays parallel to team and abilities, so
 * every other method depends on Awake having run. Later calls read Singleton<User>.Instance.Team
 * and the indices shared through StateChooseAbilities (indexActiveRunemal, indexChoosedAbility,
 * indexSelectedTargets) to decide what to show, and write clickableAbility back. Hp changes
 * animate through a queued coroutine per slot. Enemy targets are delegated to
 * VisualEnemiesRunemal, and oscurecer hands the widgets of targetable runemals to
 * CoverTargetablesRunemalsManager.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VisualTeamRunemal : MonoBehaviour
{
    public CombatData combatData;
    public StateChooseAbilities stateChooseAbilities;

    public Shader greyShader;
    public Shader defaultShader;

    /// <summary>
    /// Root object of each team slot; its index is the same as the index into
    /// Singleton&lt;User&gt;.Instance.Team and into every per-slot array below. Each root must have
    /// children named Defend, States, LifeBar, DiedTeamRunemal, Runemal, ActiveRunemal,
    /// SelectedTargetTeam and Element (with Tick under it), or Awake throws.
    /// </summary>
    public GameObject[] team;
    GameObject[] defend;
    GameObject[] gameObjectsStates;
    /// <summary>
    /// One row per team slot, holding every child sprite under that slot's States object, in
    /// hierarchy order. The active slots always form a prefix of each row: showTargetState fills
    /// the first inactive slot and hideState shifts later ones down.
    /// </summary>
    UISprite[][] spritesStates;
    UIProgressBar[] lifeBar;
    GameObject[] diedTeamRunemal;
    UITexture[] runemalPImage;
    GameObject[] activeRunemal;
    UISprite[] spritesActiveRunemal;
    Animation[] animationsActiveRunemal;
    GameObject[] selectedTargetTeam;
    UISprite[] spritesElements;
    GameObject[] ticks;
    UISprite[] spritesTicks;

    public UITexture runemalInformationImage;
    /// <summary>
    /// Captured once in Awake so showRunemalInformation can reset to it before adding a per-runemal
    /// offset, which keeps offsets from adding up across calls.
    /// </summary>
    Vector3 originalLocalPositionRunemalInformationImage;
    public UILabel runemalInformationName;
    public UILabel runemalInformationHp;
    public UILabel[] runemalInformationLevelLabels;
    /// <summary>
    /// Ability button roots; slots beyond the shown runemal's ability count become disabled
    /// placeholders, with slots 4 and 5 labelled from locale keys.
    /// </summary>
    public GameObject[] abilities;
    UISprite[] abilitiesSprites;
    UILabel[] abilitiesLabels;
    GameObject[] leftBottlesGameObject;
    UISprite[] leftBottle;
    UILabel[] leftBottleQuantity;
    UILabel[] leftBottleQuantityBackground;
    GameObject[] rightBottlesGameObject;
    UISprite[] rightBottle;
    UILabel[] rightBottleQuantity;
    UILabel[] rightBottleQuantityBackground;
    GameObject[] iconTypeGameObject;
    UISprite[] iconType;
    UISprite[] spriteNumberOfTargets;

    /// <summary>
    /// Bottle sprite base name per rune type index, the same index that
    /// Cost.getIndexRunesDistinctZero returns; showBottleInformation appends "BW" when runes are
    /// short.
    /// </summary>
    public string[] spriteNameBottle;
    UISprite[] spriteInsideAbility;
    int[] translateAbilityIndexFromRunemalToJalvizo;

    public GameObject mottoAbilityInformation;
    public UILabel labelMottoAbilityInformation;
    public GameObject abilityInformation;
    public UILabel abilityInformationName;
    public UISprite abilityInformationImageTargets;
    public UISprite abilityInformationImageState1;
    public UILabel abilityInformationValueAbility;
    public UISprite abilityInformationImageState2;
    public UISprite abilityInformationImageState3;
    /// <summary>
    /// Public, but Awake overwrites all three posReference fields with the editor layout's y
    /// positions of the targets icon and the first two state icons. showChoosedAbilityInformation
    /// uses them as row heights.
    /// </summary>
    public float posReference1;
    public float posReference2;
    public float posReference3;

    public VisualEnemiesRunemal visualEnemiesRunemal;

    /// <summary>
    /// One flag per team slot, set while coroutineRefreshTeamHp animates that slot's life bar, so
    /// that later hp updates for the same slot wait their turn instead of fighting over the bar.
    /// </summary>
    bool[] semsCoroutineRefreshTeamHp;

    public Transform transformAnimationSetActiveRunemal;

    public CoverTargetablesRunemalsManager scriptCoverTargetablesRunemalsManager;
    public UISprite spriteUIPortraits;
    /// <summary>
    /// Rebuilt on each oscurecer call and shared with addWidgetsOverCover, which appends to it.
    /// </summary>
    List<UIWidget> widgets;

    void Awake() {
        this.defend = new GameObject[this.team.Length];
        this.gameObjectsStates = new GameObject[this.team.Length];
        this.spritesStates = new UISprite[this.team.Length][];
        lifeBar = new UIProgressBar[this.team.Length];
        this.diedTeamRunemal = new GameObject[this.team.Length];
        this.runemalPImage = new UITexture[this.team.Length];
        this.activeRunemal = new GameObject[this.team.Length];
        this.spritesActiveRunemal = new UISprite[this.team.Length];
        this.animationsActiveRunemal = new Animation[this.team.Length];
        this.selectedTargetTeam = new GameObject[this.team.Length];
        this.spritesElements = new UISprite[this.team.Length];
        this.ticks = new GameObject[this.team.Length];
        this.spritesTicks = new UISprite[this.team.Length];
        for (int i = 0; i < this.team.Length; i++) {
            // FindChild returns null for a missing child, so the .gameObject access throws on a
            // slot whose hierarchy lacks the name.
            defend[i] = (this.team[i].transform.FindChild("Defend")).gameObject;
            this.gameObjectsStates[i] = (this.team[i].transform.FindChild("States")).gameObject;
            // Sized by the actual child count under States, so the number of state icons a slot
            // can show is set by the scene, not the code.
            this.spritesStates[i] = new UISprite[this.gameObjectsStates[i].transform.childCount];
            for (int j = 0; j < this.spritesStates[i].Length; j++)
                this.spritesStates[i][j] = this.gameObjectsStates[i].transform.GetChild(j).GetComponent<UISprite>();
            this.lifeBar[i] = (this.team[i].transform.FindChild("LifeBar")).gameObject.GetComponent<UIProgressBar>();
            this.diedTeamRunemal[i] = (this.team[i].transform.FindChild("DiedTeamRunemal")).gameObject;
            this.runemalPImage[i] = this.team[i].transform.FindChild("Runemal").GetComponent<UITexture>();
            this.activeRunemal[i] = (this.team[i].transform.FindChild("ActiveRunemal")).gameObject;
            this.spritesActiveRunemal[i] = this.activeRunemal[i].GetComponent<UISprite>();
            this.animationsActiveRunemal[i] = this.activeRunemal[i].GetComponent<Animation>();
            this.selectedTargetTeam[i] = (this.team[i].transform.FindChild("SelectedTargetTeam")).gameObject;
            this.spritesElements[i] = (this.team[i].transform.FindChild("Element")).gameObject.GetComponent<UISprite>();
            this.ticks[i] = (this.team[i].transform.FindChild("Element").FindChild("Tick")).gameObject;
            this.spritesTicks[i] = this.ticks[i].GetComponent<UISprite>();
        }

        this.abilitiesLabels = new UILabel[this.abilities.Length];
        this.abilitiesSprites = new UISprite[this.abilities.Length];
        this.leftBottlesGameObject = new GameObject[this.abilities.Length];
        this.leftBottle = new UISprite[this.abilities.Length];
        this.leftBottleQuantity = new UILabel[this.abilities.Length];
        this.leftBottleQuantityBackground = new UILabel[this.abilities.Length];
        this.rightBottlesGameObject = new GameObject[this.abilities.Length];
        this.rightBottle = new UISprite[this.abilities.Length];
        this.rightBottleQuantity = new UILabel[this.abilities.Length];
        this.rightBottleQuantityBackground = new UILabel[this.abilities.Length];
        this.iconTypeGameObject = new GameObject[this.abilities.Length];
        this.iconType = new UISprite[this.abilities.Length];
        this.spriteNumberOfTargets = new UISprite[this.abilities.Length];
        this.spriteInsideAbility = new UISprite[this.abilities.Length];
        for (int i = 0; i < this.abilities.Length; i++) {
            this.abilitiesLabels[i] = this.abilities[i].transform.FindChild("Label").gameObject.GetComponent<UILabel>();
            this.abilitiesSprites[i] = this.abilities[i].transform.FindChild("SpriteInsideAbility").gameObject.GetComponent<UISprite>();
            this.leftBottlesGameObject[i] = this.abilities[i].transform.FindChild("LeftBottle").gameObject;
            this.leftBottle[i] = this.leftBottlesGameObject[i].GetComponent<UISprite>();
            this.leftBottleQuantity[i] = this.leftBottlesGameObject[i].transform.FindChild("Quantity").gameObject.GetComponent<UILabel>();
            this.leftBottleQuantityBackground[i] = this.leftBottleQuantity[i].transform.FindChild("Background").gameObject.GetComponent<UILabel>();
            this.rightBottlesGameObject[i] = this.abilities[i].transform.FindChild("RightBottle").gameObject;
            this.rightBottle[i] = this.rightBottlesGameObject[i].GetComponent<UISprite>();
            this.rightBottleQuantity[i] = this.rightBottlesGameObject[i].transform.FindChild("Quantity").gameObject.GetComponent<UILabel>();
            this.rightBottleQuantityBackground[i] = this.rightBottleQuantity[i].transform.FindChild("Background").gameObject.GetComponent<UILabel>();
            this.iconTypeGameObject[i] = this.abilities[i].transform.FindChild("IconType").gameObject;
            this.iconType[i] = this.iconTypeGameObject[i].GetComponent<UISprite>();
            this.spriteNumberOfTargets[i] = this.abilities[i].transform.FindChild("NumberOfTargets").GetComponent<UISprite>();
            this.spriteInsideAbility[i] = this.abilities[i].transform.FindChild("SpriteInsideAbility").gameObject.GetComponent<UISprite>();
        }
        // New bool arrays already default to false; the loop just makes the starting "not
        // animating" state explicit.
        this.semsCoroutineRefreshTeamHp = new bool[this.team.Length];
        for (int i = 0; i < this.team.Length; i++) {
            this.semsCoroutineRefreshTeamHp[i] = false;
        }

        // Must be read after the scene is loaded and before any showRunemalInformation call moves
        // the image.
        originalLocalPositionRunemalInformationImage = runemalInformationImage.transform.localPosition;

        //Tutorial
        if (Singleton<User>.Instance.Tutorial_step == User.Tutorial_step_enum.ACCESS_KINGDOM)
        {
            // During this tutorial step, the second team slot's parent widget starts invisible. If
            // that runemal has no states, PETRIFIED is added to the user's data, which
            // showTargetStates later displays.
            this.setAlphaDaeva(0);
            if (Singleton<User>.Instance.Team[1].States.Count == 0)
            {
                Singleton<User>.Instance.Team[1].States.Add(Runemal.enum_type_state.PETRIFIED);
            }
        }
        // Read last, from the editor positions, so the row heights match the prefab layout before
        // showChoosedAbilityInformation moves anything.
        posReference1 = abilityInformationImageTargets.transform.localPosition.y;
        posReference2 = abilityInformationImageState1.transform.localPosition.y;
        posReference3 = abilityInformationImageState2.transform.localPosition.y;
    }

    public void setAlphaDaeva(int alpha) //0 o 1
    {
        // Only 1 starts a fade; any other value is written directly as the parent widget's alpha.
        if (alpha == 1)
        {
            StartCoroutine(makeAppearDaeva());
        }
        else
        {
            team[1].transform.parent.GetComponent<UIWidget>().alpha = alpha;
        }
    }

    IEnumerator makeAppearDaeva()
    {
        UIWidget widgetDave = team[1].transform.parent.GetComponent<UIWidget>();
        // Raises alpha by 1.2 per second, so a fade from 0 takes about 0.83 s. Each step yields
        // through PauseCoroutine.yieldForPause.
        while (widgetDave.alpha < 1)
        {
            widgetDave.alpha = Mathf.MoveTowards(widgetDave.alpha, 1, 1.2f * Time.deltaTime);
            yield return StartCoroutine(PauseCoroutine.Instance.yieldForPause());
        }
        yield break;
    }

    /// <summary>
    /// Sets up one team slot at battle start, or hides it when the slot is unused.
    /// </summary>
    public void initialize(int index, bool isActiveRunemal) {
        if (isActiveRunemal) {
            Singleton<ResourceManager>.Instance.setRunemalImage(this.runemalInformationImage, Singleton<User>.Instance.Team[index].Runemal_id, ResourceManager.RunemalImageType.LARGE);
            this.team[index].SetActive(true);
            // Called before the tick sprite is set: showTargetState can switch the tick to grey
            // for a state that blocks choosing. The next check then keeps that grey tick by
            // skipping the normal tick name.
            this.showTargetStates(index);
            Singleton<ResourceManager>.Instance.setRunemalImage(this.runemalPImage[index], Singleton<User>.Instance.Team[index].Runemal_id, ResourceManager.RunemalImageType.PORTRAIT);
            this.spritesElements[index].spriteName = Singleton<User>.Instance.Team[index].Element_sprite_name;
            if (!Runemal.statesContainsStateCantChooseAbility(Singleton<User>.Instance.Team[index].States))
                this.spritesTicks[index].spriteName = Singleton<User>.Instance.Team[index].Tick_sprite_name;
            // Fill fraction is current hp over level hp; for example 30 of 120 gives 0.25.
            this.lifeBar[index].value = (float)Singleton<User>.Instance.Team[index].Hp / (float)Singleton<User>.Instance.Team[index].Default_hp_level;
            if (Singleton<User>.Instance.Team[index].Hp <= 0) {
                // A slot that starts the battle dead gets the death visuals without the death
                // sound.
                this.showDiedRunemal(index, false);
            }
        }
        else {
            this.team[index].SetActive(false);
        }
    }

    /// <summary>
    /// Greys out a dead slot: hides its life bar, defend marker and state icons, and swaps the
    /// portrait shader and element jewel.
    /// </summary>
    private void showDiedRunemal(int index, bool playSound) {
        if (playSound) {
            Singleton<AudioManager>.Instance.playSFX("runemal_death");
        }
        this.lifeBar[index].alpha = 0f;
        this.runemalPImage[index].shader = greyShader;
        this.spritesElements[index].spriteName = "jewelBW";
        this.diedTeamRunemal[index].SetActive(true);
        this.defend[index].SetActive(false);
        this.gameObjectsStates[index].SetActive(false);
        foreach (UISprite sprite in this.spritesStates[index]) {
            // Clearing the names stops hideState, which matches by sprite name, from finding a
            // stale state on a dead slot.
            sprite.spriteName = string.Empty;
            sprite.gameObject.SetActive(false);
        }
        this.ticks[index].SetActive(false);
        // Resets the hidden tick to the runemal's normal tick, so a grey tick from a blocking
        // state does not carry over.
        this.spritesTicks[index].spriteName = Singleton<User>.Instance.Team[index].Tick_sprite_name;
    }

    /// <summary>
    /// Undoes the parts of showDiedRunemal that need restoring on revive. The cleared state sprites
    /// and the hidden tick are not restored here.
    /// </summary>
    public void showReviveRunemal(int index) {
        this.lifeBar[index].alpha = 1f;
        this.runemalPImage[index].shader = defaultShader;
        this.spritesElements[index].spriteName = Singleton<User>.Instance.Team[index].Element_sprite_name;
        this.diedTeamRunemal[index].SetActive(false);
        this.defend[index].SetActive(false);
        this.gameObjectsStates[index].SetActive(true);
    }

    /// <summary>
    /// Fills the big information panel for team slot index, rebuilds clickableAbility and every
    /// ability button, and moves the rotating highlight to that slot.
    /// </summary>
    public void showRunemalInformation(int index) {
        this.runemalInformationImage.transform.localPosition = originalLocalPositionRunemalInformationImage;
        // Nonzero offsets shift the large image up by its height divided by the offset. For
        // example, height 400 and offset 4 add 100; skipping zero avoids dividing by zero.
        if (Runemal.offsetsY[Singleton<User>.Instance.Team[index].Runemal_id] != 0)
        {
            this.runemalInformationImage.transform.localPosition += new Vector3(0, this.runemalInformationImage.height / Runemal.offsetsY[Singleton<User>.Instance.Team[index].Runemal_id], 0);
        }
        Singleton<ResourceManager>.Instance.setRunemalImage(this.runemalInformationImage, Singleton<User>.Instance.Team[index].Runemal_id, ResourceManager.RunemalImageType.LARGE);

        this.runemalInformationName.color = this.translateFromElementToColor(Singleton<User>.Instance.Team[index].Element);
        this.runemalInformationName.text = Singleton<User>.Instance.Team[index].Name;
        this.runemalInformationHp.text = Singleton<User>.Instance.Team[index].Hp + "/" + Singleton<User>.Instance.Team[index].Default_hp_level;
        foreach (UILabel l in this.runemalInformationLevelLabels) {
            l.text = Singleton<User>.Instance.Team[index].Level.ToString();
        }

        // A fresh array (all false) each time, so no clickable flag from the previous runemal
        // survives; showAbilityInformation sets the real slots.
        this.stateChooseAbilities.clickableAbility = new bool[this.abilities.Length];

        // Runs before the buttons are built, and it reads the active runemal's chosen ability and
        // targets, not necessarily slot index.
        showSelectedTargets();

        for (int i = 0; i < this.abilities.Length; i++) {
            if (i < Singleton<User>.Instance.Team[index].Abilities.Length) {
                this.showAbilityInformation(index, i);
            }
            else {
                this.stateChooseAbilities.clickableAbility[i] = false;
                this.abilitiesLabels[i].color = Color.white;
                if (i == 4) {
                    this.abilitiesLabels[i].text = Singleton<LocaleManager>.Instance.getString("button_30");
                    //Cancel
                } else if (i == 5) {
                    //Bottle
                    this.abilitiesLabels[i].text = Singleton<LocaleManager>.Instance.getString("button_31");
                } else {
                    this.abilitiesLabels[i].text = "Unlock level ___ ";
                }
                this.abilitiesSprites[i].spriteName = "buttonSkillDisabled";
                this.leftBottlesGameObject[i].SetActive(false);
                this.rightBottlesGameObject[i].SetActive(false);
                this.iconTypeGameObject[i].SetActive(false);
                this.spriteNumberOfTargets[i].gameObject.SetActive(false);
            }
        }

        // Only the slot being shown gets the highlight, and its Rotate clip loops until
        // decreaseAlphaFromSpriteActiveRunemal stops it.
        for (int i = 0; i < this.team.Length; i++) {
            if (i == index) {
                this.activeRunemal[i].SetActive(true);
                this.animationsActiveRunemal[index]["Rotate"].wrapMode = WrapMode.Loop;
                this.animationsActiveRunemal[index].Play("Rotate");
            }
            else {
                this.activeRunemal[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Lays out one ability button: a rune bottle for each cost type, a pressed, disabled or idle
    /// background, an icon type, and a number-of-targets sprite.
    /// </summary>
    void showAbilityInformation(int indexOriginRunemal, int abilityIndex) {
        Ability ability = Singleton<User>.Instance.Team[indexOriginRunemal].Abilities[abilityIndex];

        // Rune type indices with a nonzero cost; the bottle code handles up to two, mapping list
        // position 0 to the right bottle and 1 to the left.
        int[] indexRunesDistinctZero = Singleton<User>.Instance.Team[indexOriginRunemal].Abilities[abilityIndex].Cost.getIndexRunesDistinctZero();
        this.abilitiesLabels[abilityIndex].text = Singleton<LocaleManager>.Instance.getString("abi_" + ability.Name);
        this.abilitiesLabels[abilityIndex].color = this.translateFromElementToColor(ability.Element);
        bool clicableAbility = true;
        for (int i = 0; i < indexRunesDistinctZero.Length; i++) {
            int costQuantity = Singleton<User>.Instance.Team[indexOriginRunemal].Abilities[abilityIndex].Cost.getQuantityRunesFromIndex(indexRunesDistinctZero[i]);
            int currentEnergyQuantity = CombatData.getEnergy(indexRunesDistinctZero[i]);
            // If the active runemal already chose an ability, that ability's cost is added back to
            // the available energy before comparing. For example, a cost of 3, energy of 1 and a
            // chosen ability costing 2 of that rune type give 3 <= 3, so there are enough runes.
            if (this.stateChooseAbilities.indexChoosedAbility[this.stateChooseAbilities.indexActiveRunemal] != -1) {
                currentEnergyQuantity += Singleton<User>.Instance.Team[this.stateChooseAbilities.indexActiveRunemal].Abilities[this.stateChooseAbilities.indexChoosedAbility[this.stateChooseAbilities.indexActiveRunemal]].Cost.Array_runes[indexRunesDistinctZero[i]];
            }
            bool hasEnoughRunesOfThisType = costQuantity <= currentEnergyQuantity;
            this.showBottleInformation(hasEnoughRunesOfThisType, i, abilityIndex, this.spriteNameBottle[indexRunesDistinctZero[i]], costQuantity.ToString());
            // The button is affordable only if every rune type has enough; one short type clears
            // the flag.
            clicableAbility = clicableAbility && hasEnoughRunesOfThisType;
        }
        // The already chosen ability stays clickable and pressed even when it now looks
        // unaffordable, so it can be deselected. The panel shows its details.
        if (this.stateChooseAbilities.indexChoosedAbility[this.stateChooseAbilities.indexActiveRunemal] == abilityIndex) {
            this.stateChooseAbilities.clickableAbility[abilityIndex] = true;
            this.spriteInsideAbility[abilityIndex].spriteName = "buttonSkillPressed";
            this.showChoosedAbilityInformation(Singleton<User>.Instance.Team[indexOriginRunemal].Abilities[abilityIndex]);
        }
        else if (!clicableAbility || ((Singleton<User>.Instance.Team[indexOriginRunemal].States.Contains(Runemal.enum_type_state.MUTE)) && (ability.Element != Element_enum.element.NO_ELEMENT)) || (this.stateChooseAbilities.getNumberOfTargets(ability) == 0)) {
            this.stateChooseAbilities.clickableAbility[abilityIndex] = false;
            this.abilitiesSprites[abilityIndex].spriteName = "buttonSkillDisabled";
        }
        else {
            this.stateChooseAbilities.clickableAbility[abilityIndex] = true;
            this.abilitiesSprites[abilityIndex].spriteName = "buttonSkillIdle";

        }
        this.iconTypeGameObject[abilityIndex].SetActive(true);
        // With no cost, both bottles hide and the icon moves to x 128; with one cost type only the
        // right bottle is used, so the left is hidden and the icon sits at x 95.
        if (indexRunesDistinctZero.Length == 0) {
            this.leftBottle[abilityIndex].gameObject.SetActive(false);
            this.rightBottle[abilityIndex].gameObject.SetActive(false);//Setejat els hijos a false per si de cas
            this.iconTypeGameObject[abilityIndex].transform.localPosition = new Vector3(128, 2, 0);
        }
        else if (indexRunesDistinctZero.Length == 1) {
            this.leftBottle[abilityIndex].gameObject.SetActive(false);//Setejat els hijos a false per si de cas
            this.iconTypeGameObject[abilityIndex].transform.localPosition = new Vector3(95, 2, 0);
        }
        this.iconType[abilityIndex].spriteName = ability.getIconTypeAbilityName();

        this.spriteNumberOfTargets[abilityIndex].gameObject.SetActive(true);
        // The targets sprite always sits 40 units left of the icon, wherever the icon ended up.
        this.spriteNumberOfTargets[abilityIndex].gameObject.transform.localPosition = this.iconTypeGameObject[abilityIndex].transform.localPosition - new Vector3(40, 0, 0);
        this.spriteNumberOfTargets[abilityIndex].spriteName = ability.getNumberTargetsName();
    }

    /// <summary>
    /// Fills one bottle for an ability button: position 0 in the cost list goes to the right
    /// bottle, any other position to the left. The quantity text is written to both the label and
    /// its background label.
    /// </summary>
    private void showBottleInformation(bool hasEnoughRunesOfThisType, int indexRunesCost, int abilityIndex, string spriteNameBottle, string quantity) {
        if (!hasEnoughRunesOfThisType) {
            // Insufficient runes switch to the "BW" variant of the bottle sprite, for example a
            // base name plus "BW".
            spriteNameBottle += "BW";
        }
        if (indexRunesCost == 0) {
            this.rightBottlesGameObject[abilityIndex].SetActive(true);
            this.rightBottle[abilityIndex].spriteName = spriteNameBottle;
            this.rightBottleQuantity[abilityIndex].text = quantity;
            this.rightBottleQuantityBackground[abilityIndex].text = quantity;
        }
        else {
            //indexRunesCost == 1
            this.leftBottlesGameObject[abilityIndex].SetActive(true);
            this.leftBottle[abilityIndex].spriteName = spriteNameBottle;
            this.leftBottleQuantity[abilityIndex].text = quantity;
            this.leftBottleQuantityBackground[abilityIndex].text = quantity;
        }
    }

    /// <summary>
    /// Maps an element to a label colour; any element not listed, such as NO_ELEMENT, falls back to
    /// white.
    /// </summary>
    private Color translateFromElementToColor(Element_enum.element elem) {
        if (elem == Element_enum.element.GREEN)
            return Color.green;
        else if (elem == Element_enum.element.BLUE)
            return new Color(0.3764f, 0.8274f, 0.9137f);
        else if (elem == Element_enum.element.RED)
            return Color.red;
        else if (elem == Element_enum.element.WHITE)
            return Color.yellow;
        else if (elem == Element_enum.element.BLACK)
            return Color.magenta;
        else
            return Color.white;
    }

    /// <summary>
    /// Status 0 shows the idle background and 1 the pressed one; any other value leaves the sprite
    /// unchanged.
    /// </summary>
    public void changeSpriteAbility(int index, int status) {
        if (status == 0) {
            this.abilitiesSprites[index].spriteName = "buttonSkillIdle";
        }
        else if (status == 1) {
            this.abilitiesSprites[index].spriteName = "buttonSkillPressed";
        }
    }

    /// <summary>
    /// Always acts on the active runemal's tick, so indexActiveRunemal must be a valid slot.
    /// </summary>
    public void setActiveTick(bool value) {
        this.ticks[this.stateChooseAbilities.indexActiveRunemal].SetActive(value);
    }

    /// <summary>
    /// Changes only y and keeps the transform's current x and z.
    /// </summary>
    public void setPositionYForzada(Transform go, float y) {
        go.localPosition = new Vector3(go.localPosition.x, y, go.localPosition.z);
    }

    /// <summary>
    /// Fills the chosen-ability panel and replaces the motto with it.
    /// </summary>
    public void showChoosedAbilityInformation(Ability ability) {
        this.abilityInformationName.text = Singleton<LocaleManager>.Instance.getString("abi_" + ability.Name);
        this.abilityInformationName.color = this.translateFromElementToColor(ability.Element);
        this.abilityInformationImageState1.spriteName = ability.getIconTypeAbilityName();
        // A value of 0 shows no number rather than "0".
        if (ability.Value != 0) {
            this.abilityInformationValueAbility.text = ability.Value.ToString();
        }
        else {
            this.abilityInformationValueAbility.text = String.Empty;
        }
        // With no second icon, state 1, targets and value share the first row. Otherwise targets
        // use row 1, state 1 and the value row 2, and states 2 and 3 row 3.
        if (ability.getIconTypeAbilityNameNumber(2) == string.Empty) {
            this.abilityInformationImageState2.gameObject.SetActive(false);
            setPositionYForzada(abilityInformationImageState1.transform, posReference1);
            setPositionYForzada(abilityInformationImageTargets.transform, posReference1);
            setPositionYForzada(abilityInformationValueAbility.transform, posReference1);
        }
        else {
            this.abilityInformationImageState2.spriteName = ability.getIconTypeAbilityNameNumber(2);
            this.abilityInformationImageState2.gameObject.SetActive(true);
            setPositionYForzada(abilityInformationImageTargets.transform, posReference1);
            setPositionYForzada(abilityInformationImageState1.transform, posReference2);
            setPositionYForzada(abilityInformationImageState2.transform, posReference3);
            setPositionYForzada(abilityInformationImageState3.transform, posReference3);
            setPositionYForzada(abilityInformationValueAbility.transform, posReference2);
        }
        if (ability.getIconTypeAbilityNameNumber(3) == string.Empty) {
            this.abilityInformationImageState3.gameObject.SetActive(false);
        }
        else {
            this.abilityInformationImageState3.spriteName = ability.getIconTypeAbilityNameNumber(3);
            this.abilityInformationImageState3.gameObject.SetActive(true);
        }
        this.abilityInformationImageTargets.spriteName = ability.getNumberTargetsName();
        this.mottoAbilityInformation.SetActive(false);
        this.abilityInformation.SetActive(true);
    }

    /// <summary>
    /// Reverse of showChoosedAbilityInformation: hides the ability details and shows the given text
    /// in their place.
    /// </summary>
    public void hideChoosedAbilityInformationAndShowMotto(string motto) {
        this.abilityInformation.SetActive(false);
        this.labelMottoAbilityInformation.text = motto;
        this.mottoAbilityInformation.SetActive(true);
    }

    /// <summary>
    /// Fades the active slot's highlight at 4 alpha per second, about 0.25 s from full. It then
    /// stops the rotation, shows the tick, hides the highlight and restores alpha to 1 so the next
    /// showRunemalInformation starts opaque.
    /// </summary>
    public IEnumerator decreaseAlphaFromSpriteActiveRunemal() {
        while (this.spritesActiveRunemal[this.stateChooseAbilities.indexActiveRunemal].alpha > 0) {
            this.spritesActiveRunemal[this.stateChooseAbilities.indexActiveRunemal].alpha = Mathf.MoveTowards(this.spritesActiveRunemal[this.stateChooseAbilities.indexActiveRunemal].alpha, 0, 4 * Time.deltaTime);
            yield return StartCoroutine(PauseCoroutine.Instance.yieldForPause());
        }
        this.animationsActiveRunemal[this.stateChooseAbilities.indexActiveRunemal].Stop("Rotate");
        this.setActiveTick(true);
        this.activeRunemal[this.stateChooseAbilities.indexActiveRunemal].SetActive(false);
        this.spritesActiveRunemal[this.stateChooseAbilities.indexActiveRunemal].alpha = 1;
    }

    /// <summary>
    /// Hides ticks only for runemals able to choose; grey ticks from blocking states stay visible.
    /// Then it clears the highlight and target frames.
    /// </summary>
    public void resetVisualInformationStateChooseAbilities() {
        for (int i = 0; i < Singleton<User>.Instance.Team.Count; i++) {
            if (!Runemal.statesContainsStateCantChooseAbility(Singleton<User>.Instance.Team[i].States))
                this.ticks[i].SetActive(false);
        }
        this.activeRunemal[this.stateChooseAbilities.indexActiveRunemal].SetActive(false);
        this.hideSelectedTargets();
    }

    /// <summary>
    /// Deselecting first calls oscurecer, which needs the active runemal to have a chosen ability,
    /// to rebuild the widgets kept above the cover.
    /// </summary>
    public void setTeamRunemalAsSelected(int index, bool value) {
        if (value) {
            Singleton<AudioManager>.Instance.playSFX("seleccionar_target_ataque");
        }
        else {
            this.oscurecer();
            Singleton<AudioManager>.Instance.playSFX("target_remove");
        }
        this.selectedTargetTeam[index].SetActive(value);
    }

    /// <summary>
    /// Redraws the target marks of the active runemal's chosen ability; nothing is drawn when no
    /// ability is chosen (-1).
    /// </summary>
    public void showSelectedTargets() {
        int indexAbilitySelected = this.stateChooseAbilities.indexChoosedAbility[this.stateChooseAbilities.indexActiveRunemal];
        if (indexAbilitySelected != -1) {
            Ability ability = Singleton<User>.Instance.Team[this.stateChooseAbilities.indexActiveRunemal].Abilities[indexAbilitySelected];
            for (int i = 0; i < this.stateChooseAbilities.indexSelectedTargets[this.stateChooseAbilities.indexActiveRunemal].Length; i++) {
                int t = this.stateChooseAbilities.indexSelectedTargets[this.stateChooseAbilities.indexActiveRunemal][i];
                // -1 marks a target slot not chosen yet, as in hideSelectedTargets.
                if (t == -1) {
                    continue;
                }
                // Targets of enemy abilities are enemy indices handled by VisualEnemiesRunemal;
                // otherwise they index this team's frames.
                if (ability.abilityAgainstEnemies()) {
                    this.visualEnemiesRunemal.setEnemyRunemalAsSelected(t, true);
                }
                else {
                    this.selectedTargetTeam[t].SetActive(true);
                }
            }
        }
    }

    public void hideSelectedTargets() {
        // Guarded against no active runemal, since indexChoosedAbility is indexed by it.
        if (this.stateChooseAbilities.indexActiveRunemal != -1) {
            int indexAbilitySelected = this.stateChooseAbilities.indexChoosedAbility[this.stateChooseAbilities.indexActiveRunemal];
            if (indexAbilitySelected != -1) {
                Ability ability = Singleton<User>.Instance.Team[this.stateChooseAbilities.indexActiveRunemal].Abilities[indexAbilitySelected];
                if (ability.abilityAgainstEnemies()) {
                    // For enemy abilities, the enemy side clears all of its marks at once instead
                    // of going through the stored indices.
                    this.visualEnemiesRunemal.hideSelectedTargets();
                }
                else {
                    for (int i = 0; i < this.stateChooseAbilities.indexSelectedTargets[this.stateChooseAbilities.indexActiveRunemal].Length; i++) {
                        int s = this.stateChooseAbilities.indexSelectedTargets[this.stateChooseAbilities.indexActiveRunemal][i];
                        if (s != -1)
                            this.selectedTargetTeam[s].SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears the marks first, while the chosen ability index still says which side holds them,
    /// then swaps the panel back to the motto.
    /// </summary>
    public void hideSelectedTargetsAndChoosedAbilityInformation(string motto) {
        this.hideSelectedTargets();
        this.hideChoosedAbilityInformationAndShowMotto(motto);
    }

    public void showIsDefending(int index) {
        this.defend[index].SetActive(true);
    }

    /// <summary>
    /// Dead runemals are skipped; showDiedRunemal already hid their defend marker.
    /// </summary>
    public void hideIsDefending() {
        for (int i = 0; i < Singleton<User>.Instance.Team.Count; i++) {
            if (Singleton<User>.Instance.Team[i].Hp > 0) {
                this.defend[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows every state currently stored on the runemal, in list order, using the first free icon
    /// slots.
    /// </summary>
    private void showTargetStates(int index) {
        List<Runemal.enum_type_state> states = Singleton<User>.Instance.Team[index].States;
        foreach (Runemal.enum_type_state state in states) {
            this.showTargetState(index, state);
        }
    }

    /// <summary>
    /// Puts the state's icon into the first inactive slot; when all slots are active, the icon is
    /// dropped. STEALTH also makes the portrait 70% opaque.
    /// </summary>
    public void showTargetState(int index, Runemal.enum_type_state state) {
        int i = 0;
        bool broken = false;
        while (i < this.spritesStates[index].Length && !broken) {
            if (!this.spritesStates[index][i].gameObject.activeSelf) {
                broken = true;
                this.spritesStates[index][i].spriteName = Runemal.translateFromStateToSpriteName(state);
                this.spritesStates[index][i].gameObject.SetActive(true);
                if (state == Runemal.enum_type_state.STEALTH)
                    this.runemalPImage[index].alpha = 0.7f;
            }
            i++;
        }
        // Runs whether or not a slot was free, so a blocking state always greys the tick.
        if (Runemal.isStateCantChooseAbility(state)) {
            this.setActiveTickGrey(index);
        }
    }

    private void setActiveTickGrey(int indexRunemal) {
        this.spritesTicks[indexRunemal].spriteName = "tickGrey";
        this.ticks[indexRunemal].SetActive(true);
    }

    /// <summary>
    /// Finds the first slot showing the state's sprite, then shifts later active icons down one
    /// place. For example, [A,B,C] minus A becomes [B,C] with the last slot hidden, and [A,B,-]
    /// becomes [B,-,-].
    /// </summary>
    public void hideState(int index, Runemal.enum_type_state state) {
        int i = 0;
        int indextargetState = -1;
        while (i < this.spritesStates[index].Length && indextargetState == -1) {
            if (this.spritesStates[index][i].spriteName == Runemal.translateFromStateToSpriteName(state)) {
                indextargetState = i; //guardas el index de la state que te interesa
            }
            i++;
        }
        if (indextargetState > -1) {
            int j = indextargetState;
            bool broken = false;
            // Stops at the second-to-last slot; the last slot is hidden after the shift.
            while (j < this.spritesStates[index].Length - 1 && !broken) {
                if (this.spritesStates[index][j + 1].gameObject.activeSelf) { //si la state de la siguente esta activada, passale la seva state a l'anterior
                    this.spritesStates[index][j].spriteName = this.spritesStates[index][j + 1].spriteName;
                } else {
                    this.spritesStates[index][j].gameObject.SetActive(false);
                    broken = true;
                }
                j++;
            }
            // The last slot is always hidden after the shift, since its icon either moved down or
            // was the one removed.
            this.spritesStates[index][this.spritesStates[index].Length - 1].gameObject.SetActive(false);
            if (state == Runemal.enum_type_state.STEALTH)
                this.runemalPImage[index].alpha = 1f;
        }
        // Removing a blocking state restores the normal tick name and hides the tick.
        if (Runemal.isStateCantChooseAbility(state)) {
            this.spritesTicks[index].spriteName = Singleton<User>.Instance.Team[index].Tick_sprite_name;
            this.ticks[index].SetActive(false);
        }
    }

    /// <summary>
    /// Starts an animated life-bar change for the slot; overlapping calls for the same slot queue
    /// behind each other.
    /// </summary>
    public void refreshTeamHp(int index, int hp) {
        StartCoroutine(coroutineRefreshTeamHp(index, hp));
    }

    /// <summary>
    /// Waits for the slot's flag, then moves the bar at a speed that finishes in about 0.5 s
    /// whatever the distance. For example, going from 1.0 to 0.4 gives speed 1.2 per second.
    /// MoveTowards lands exactly on the target, so the equality loop ends; an hp of exactly 0 then
    /// plays the death visuals with sound.
    /// </summary>
    public IEnumerator coroutineRefreshTeamHp(int index, int hp) {
        while (semsCoroutineRefreshTeamHp[index]) {
            yield return StartCoroutine(PauseCoroutine.Instance.yieldForPause());
        }
        semsCoroutineRefreshTeamHp[index] = true;
        float lifeNewValue = (float)hp / (float)Singleton<User>.Instance.Team[index].Default_hp_level;
        float lifeOldValue = lifeBar[index].value;
        float difference = Mathf.Abs(lifeNewValue - lifeOldValue);
        float speed = difference / 0.5f;
        while (lifeNewValue != lifeBar[index].value) {
            lifeBar[index].value = Mathf.MoveTowards(lifeBar[index].value, lifeNewValue, speed * Time.deltaTime);
            yield return StartCoroutine(PauseCoroutine.Instance.yieldForPause());

        }
        if (hp == 0) {
            showDiedRunemal(index, true);
        }
        semsCoroutineRefreshTeamHp[index] = false;
    }

    /// <summary>
    /// Slides the shared transform left to x 0 at 10680 units per second, forcing y to -252 and z
    /// to 0; from x 712 this takes about 0.07 s.
    /// </summary>
    public IEnumerator animationSetActiveRunemal1() {
        float y = -252;
        float z = 0;
        while (transformAnimationSetActiveRunemal.localPosition.x > 0f) {
            float valueX = Mathf.MoveTowards(transformAnimationSetActiveRunemal.localPosition.x, 0, 10680 * Time.deltaTime);
            transformAnimationSetActiveRunemal.localPosition = new Vector3(valueX, y, z);
            yield return null;
        }
    }

    /// <summary>
    /// Continues the slide to x -712, about 0.13 s from 0, then snaps back to x 712 so
    /// animationSetActiveRunemal1 can run again from the right.
    /// </summary>
    public IEnumerator animationSetActiveRunemal2() {
        Singleton<AudioManager>.Instance.playSFX("seleccionar_runemal");
        float x = 712;
        float y = -252;
        float z = 0;
        while (transformAnimationSetActiveRunemal.localPosition.x > -712) {
            float valueX = Mathf.MoveTowards(transformAnimationSetActiveRunemal.localPosition.x, -712, 10680 * Time.deltaTime);
            transformAnimationSetActiveRunemal.localPosition = new Vector3(valueX, y, z);
            yield return null;
        }
        transformAnimationSetActiveRunemal.localPosition = new Vector3(x, y, z);
    }

    /// <summary>
    /// Collects the widgets to draw above the cover: the active runemal's own widgets, the
    /// portraits sprite, and every visible slot that the chosen ability can target. Dead slots
    /// count for a revive ability and living ones for any other. This needs a chosen ability for
    /// the active runemal, since it indexes Abilities with it.
    /// </summary>
    public void oscurecer() {

        this.widgets = this.getWidgetsActiveRunemal();
        this.widgets.Add(spriteUIPortraits);

        for (int i = 0; i < this.runemalPImage.Length; i++) {
            if (this.team[i].activeSelf && ((Singleton<User>.Instance.Team[i].Hp <= 0 && Singleton<User>.Instance.Team[stateChooseAbilities.indexActiveRunemal].Abilities[stateChooseAbilities.indexChoosedAbility[stateChooseAbilities.indexActiveRunemal]].abilityForRevive())
                || (Singleton<User>.Instance.Team[i].Hp > 0 && !Singleton<User>.Instance.Team[stateChooseAbilities.indexActiveRunemal].Abilities[stateChooseAbilities.indexChoosedAbility[stateChooseAbilities.indexActiveRunemal]].abilityForRevive()))) {
                addWidgetsOverCover(i);
            }
        }
        this.scriptCoverTargetablesRunemalsManager.widgetsOverCover(this.widgets);
    }

    /// <summary>
    /// When slot i is the active runemal, its portrait is already in the list from
    /// getWidgetsActiveRunemal, so those widgets are not added twice. The life bar, target frame
    /// and tick, which that method leaves out, are added in every case.
    /// </summary>
    void addWidgetsOverCover(int i) {
        if (!this.widgets.Contains(this.runemalPImage[i])) {
            this.widgets.Add(this.defend[i].GetComponent<UIWidget>());
            foreach (UISprite s in this.spritesStates[i]) {
                this.widgets.Add(s);
            }
            this.widgets.Add(this.diedTeamRunemal[i].GetComponent<UIWidget>());
            this.widgets.Add(this.runemalPImage[i]);
            this.widgets.Add(this.spritesElements[i]);//spritesElements
            this.widgets.Add(this.spritesActiveRunemal[i]);
        }
        this.widgets.Add(this.lifeBar[i].GetComponent<UIWidget>());
        this.widgets.Add(this.selectedTargetTeam[i].GetComponent<UIWidget>());
        this.widgets.Add(this.spritesTicks[i]);
    }

    /// <summary>
    /// Returns a new list of the active runemal's defend, state, death, portrait, element and
    /// highlight widgets; the life bar, target frame and tick are not included.
    /// </summary>
    public List<UIWidget> getWidgetsActiveRunemal() {
        List<UIWidget> widgetsActiveRunemal = new List<UIWidget>();
        widgetsActiveRunemal.Add(this.defend[stateChooseAbilities.indexActiveRunemal].GetComponent<UIWidget>());
        foreach (UISprite s in this.spritesStates[stateChooseAbilities.indexActiveRunemal]) {
            widgetsActiveRunemal.Add(s);
        }
        widgetsActiveRunemal.Add(this.diedTeamRunemal[stateChooseAbilities.indexActiveRunemal].GetComponent<UIWidget>());
        widgetsActiveRunemal.Add(this.runemalPImage[stateChooseAbilities.indexActiveRunemal]);
        widgetsActiveRunemal.Add(this.spritesElements[stateChooseAbilities.indexActiveRunemal]);
        widgetsActiveRunemal.Add(this.spritesActiveRunemal[stateChooseAbilities.indexActiveRunemal]);
        return widgetsActiveRunemal;
    }
}
