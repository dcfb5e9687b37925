using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives the shop, inventory, evolve, sell, fountain and capture pop-ups of one scene; most flows
/// store their target in public fields first, then a confirm button or coroutine reads them back,
/// so those fields must be set before the matching confirm handler runs.
/// </summary>
public class NextStepInventoryAndShopManager : MonoBehaviour
{
    //Reference to the parent of the pop-ups
    public GameObject parentPopUps;

    //Pop-up confirmed button
    public GameObject gameObjectPopUpConfirmed;
    private UILabel labelPopUpConfirmed;

    //Pop-up no more videos
    public GameObject gameObjectPopUpNoMoreVideos;

    //Pop-up confirm buy button
    public GameObject gameObjectPopUpToConfirmBuy; 
    private UILabel labelPopUpToConfirmBuy;
    private OnClickButtonCancel scriptOnClickButtonCancelBuy;

    //Pop-up confirm shop button
    public GameObject gameObjectPopUpToConfirmShop; 
    private UILabel labelPopUpToConfirmShop;
    private OnClickButtonCancel scriptOnClickButtonCancelShop;

    //Pop-up confirm use energy button
    public GameObject gameObjectPopUpToConfirmUseEnergy;
    private UILabel labelPopUpToConfirmUseEnergy;
    private OnClickButtonUseEnergy scriptOnClickButtonUseEnergy;
    private UISprite spriteBackgroundButtonToConfirmUseEnergy;
    private UISprite spriteForegroundButtonToConfirmUseEnergy;
    private OnClickButtonCancel scriptOnClickButtonCancelUseEnergy;

    //Pop-up confirm use button
    public GameObject gameObjectPopUpToConfirmUse; 
    private UILabel labelPopUpToConfirmUse;
    private OnClickButtonCancel scriptOnClickButtonCancelUse;

    //Pop-up confirm evolve button
    public GameObject gameObjectPopUpToConfirmEvolve;
    private UILabel labelPopUpToConfirmEvolve;
    private OnClickButtonCancel scriptOnClickButtonCancelEvolve;

    //Pop-up confirm sell button
    public GameObject gameObjectPopUpToConfirmSell; 
    private UILabel labelPopUpToConfirmSell;
    private OnClickButtonCancel scriptOnClickButtonCancelSell;

    //Pop-up confirm offer button
    public GameObject gameObjectPopUpToConfirmOffer; 
    private UILabel labelPopUpToConfirmOffer;
    private OnClickButtonCancel scriptOnClickButtonCancelOffer;

    //Reference to the group of shop items
    public GroupOfShopItemManager scriptGroupOfShopItemManager;
    public GameObject gameObjectGroupOfShopItem;
    private GameObject gameObjectScrollViewGroupOfShopItem;
    private UIPanel panelScrollViewGroupOfShopItem;
    private GameObject gameObjectGridScrollViewGroupOfShopItem;

    //Reference to the panel grid with the runemals
    public GameObject gameObjectPanelGridPortraitRunemals;
    public GameObject gameObjectParentPanelGridPortraitRunemals;
    private PanelGridPortraitRunemalsManager scriptPanelGridPortraitRunemalsManager;

    //Field to store the subtype to use the energy potion
    public int subtypeToUseEnergy;

    //Field to store the type and the subtype to use the runemals object
    public Runemals_object.enum_type_object typeToUse;
    public int subtypeToUse;
    public int userRunemalId;

    //Field to store the product to buy
    public string productId;
    public Runemals_object.enum_type_object typeToBuy;
    public int subtypeToBuy;
    public int quantityToPurchase;

    //Field to store the shop item selected to be bought
    public Shop_item shopItem;

    //Field to store the type to show the shop
    public Runemals_object.enum_type_object typeObjectShopAux;

    //Field to store the first game object
    public GameObject firstGameObject;
    private GameObject originalFirstGameObject;

    //Reference to the inventory screen manager
    public InventoryScreenManager scriptInventoryScreenManager;

    //Reference to the user information
    public UserInformation scriptUserInformation;

    //Field to store the previous shop items
    public List<Shop_item> previousShopItems;

    //Reference to the button back
    public GameObject gameObjectButtonBack;

    //Reference to the confirmed evolution
    public GameObject gameObjectConfirmedEvolution;
    private UITexture textureBackgroundConfirmendEvolution;
    private UITexture textureRunemalConfirmendEvolution;
    private UILabel labelConfirmedEvolution;

    //Reference to the runemal to capture
    public GameObject gameObjectToCaptureRunemal;
    private UITexture textureBackgroundToCaptureRunemal;
    private UITexture textureRunemalToCaptureRunemal;
    private UILabel labelToCaptureRunemal;
	private UILabel[] labelsRegularRune;
	private UILabel[] labelsSpecialRune;

    //Field to store the name of the level to load when the user clicks the button confirmed
    public string nameLevelToLoadOnClickButtonConfirmedAux;
    private string nameLevelToLoadOnClickButtonConfirmed;

    //Field to store the id runemal to evolve
    public int userRunemalIdToEvolve;

    //Field to store the id runemal to sell
    public int userRunemalIdToSell;

    //Field to store the TeamInformationListOfRunemals
    public TeamInformationListOfRunemals scriptTeamInformationListOfRunemals;

    //Field to store the runemal information card
    public RunemalInformationCard scriptRunemalInformationCard;

    //Variable to store the user runemal id captured of the offer fountain
    public int userRunemalIdCapturedOfferFountain;

    //Reference to the TutorialFountain
    public TutorialFountain scriptTutorialFountain;

    //Reference to the UserRewards
    public GameObject gameObjectUserRewards;

    //Reference to the RunemalInformationManager
    public RunemalInformationManager scriptRunemalInformationManager;

    //Reference to the PopUpStartQuestManager
    public PopUpStartQuestManager scriptPopUpStartQuestManager;

    // Use this for initialization
    void Awake()
    {
        //Set the labelPopUpConfirmed
        if (gameObjectPopUpConfirmed != null) 
        {
            // The pop-ups checked for null here are optional per scene; buy, shop and the shop
            // group are always dereferenced and must be assigned.
            labelPopUpConfirmed = gameObjectPopUpConfirmed.transform.FindChild ("Label").GetComponent<UILabel> ();
        }

        //Set the pop-up confirm buy
        labelPopUpToConfirmBuy = gameObjectPopUpToConfirmBuy.transform.FindChild ("Label").GetComponent<UILabel> ();
        scriptOnClickButtonCancelBuy = gameObjectPopUpToConfirmBuy.transform.FindChild ("ButtonCancel").FindChild ("Background").GetComponent<OnClickButtonCancel> ();

        //Set the pop-up confirm shop
        labelPopUpToConfirmShop = gameObjectPopUpToConfirmShop.transform.FindChild ("Label").GetComponent<UILabel> ();
        scriptOnClickButtonCancelShop = gameObjectPopUpToConfirmShop.transform.FindChild ("ButtonCancel").FindChild ("Background").GetComponent<OnClickButtonCancel> ();

        //Set the pop-up use energy
        if (gameObjectPopUpToConfirmUseEnergy != null) 
        {
            labelPopUpToConfirmUseEnergy = gameObjectPopUpToConfirmUseEnergy.transform.FindChild ("Label").GetComponent<UILabel> ();
            scriptOnClickButtonCancelUseEnergy = gameObjectPopUpToConfirmUseEnergy.transform.FindChild ("ButtonCancel").FindChild ("Background").GetComponent<OnClickButtonCancel> ();

            Transform buttonToConfirmUseEnergy = gameObjectPopUpToConfirmUseEnergy.transform.FindChild ("ButtonConfirmUseEnergy").FindChild ("Background");
            scriptOnClickButtonUseEnergy = buttonToConfirmUseEnergy.GetComponent<OnClickButtonUseEnergy> ();
            spriteBackgroundButtonToConfirmUseEnergy = buttonToConfirmUseEnergy.GetComponent<UISprite> ();
            spriteForegroundButtonToConfirmUseEnergy = spriteBackgroundButtonToConfirmUseEnergy.transform.FindChild ("Foreground").GetComponent<UISprite> ();
        }

        //Set the pop-up confirm use
        if (gameObjectPopUpToConfirmUse != null) 
        {
            labelPopUpToConfirmUse = gameObjectPopUpToConfirmUse.transform.FindChild ("Label").GetComponent<UILabel> ();
            scriptOnClickButtonCancelUse = gameObjectPopUpToConfirmUse.transform.FindChild ("ButtonCancel").FindChild ("Background").GetComponent<OnClickButtonCancel> ();
        }

        //Set the pop-up confirm evolve
        if (gameObjectPopUpToConfirmEvolve != null) 
        {
            labelPopUpToConfirmEvolve = gameObjectPopUpToConfirmEvolve.transform.FindChild ("Label").GetComponent<UILabel> ();
            scriptOnClickButtonCancelEvolve = gameObjectPopUpToConfirmEvolve.transform.FindChild ("ButtonCancel").FindChild ("Background").GetComponent<OnClickButtonCancel> ();
        }

        //Set the pop-up confirm sell
        if (gameObjectPopUpToConfirmSell != null) 
        {
            labelPopUpToConfirmSell = gameObjectPopUpToConfirmSell.transform.FindChild ("Label").GetComponent<UILabel> ();
            scriptOnClickButtonCancelSell = gameObjectPopUpToConfirmSell.transform.FindChild ("ButtonCancel").FindChild ("Background").GetComponent<OnClickButtonCancel> ();
        }

        //Set the pop-up confirm offer
        if (gameObjectPopUpToConfirmOffer != null) 
        {
            labelPopUpToConfirmOffer = gameObjectPopUpToConfirmOffer.transform.FindChild ("Label").GetComponent<UILabel> ();
            scriptOnClickButtonCancelOffer = gameObjectPopUpToConfirmOffer.transform.FindChild ("ButtonCancel").FindChild ("Background").GetComponent<OnClickButtonCancel> ();
        }

        //Set the scroll views and its grids
        gameObjectScrollViewGroupOfShopItem = gameObjectGroupOfShopItem.transform.FindChild ("ScrollViewGroupOfShopItem").gameObject;
        panelScrollViewGroupOfShopItem = gameObjectScrollViewGroupOfShopItem.GetComponent<UIPanel> ();
        gameObjectGridScrollViewGroupOfShopItem = gameObjectScrollViewGroupOfShopItem.transform.FindChild ("Grid").gameObject;

        //Set the gameObjectParentPanelGridPortraitRunemals
        if (gameObjectPanelGridPortraitRunemals != null) 
        {
            //If the current level is different to Quests, store the parent game object of the gameObjectParentPanelGridPortraitRunemals and the PanelGridPortraitRunemalsManager
            if (Application.loadedLevelName != "Quests") 
            {
                //If the current level is Inventory, store the gameObjectParentPanelGridPortraitRunemals to be shown or hidden
                if (Application.loadedLevelName == "Inventory") 
                {
                    // Only in Inventory is the parent reassigned from the grid; in other scenes
                    // the inspector value is kept.
                    gameObjectParentPanelGridPortraitRunemals = gameObjectPanelGridPortraitRunemals.transform.parent.gameObject;
                }

                //Set the PanelGridPortraitRunemalsManager
                scriptPanelGridPortraitRunemalsManager = gameObjectPanelGridPortraitRunemals.GetComponent<PanelGridPortraitRunemalsManager> ();
            }
        }

        //Set the gameObject to show the runemal to capture
        if (gameObjectToCaptureRunemal != null) 
        {
            textureBackgroundToCaptureRunemal = gameObjectToCaptureRunemal.transform.FindChild ("Runemal").FindChild ("Background").GetComponent<UITexture> ();
			textureRunemalToCaptureRunemal = gameObjectToCaptureRunemal.transform.FindChild ("Runemal").FindChild ("Image").GetComponent<UITexture> ();
            labelToCaptureRunemal = gameObjectToCaptureRunemal.transform.FindChild ("Label").GetComponent<UILabel> ();
			Transform transformRunes = gameObjectToCaptureRunemal.transform.FindChild ("Runes");
			if (transformRunes != null) 
			{
				labelsRegularRune = transformRunes.FindChild("1").FindChild("ButtonCapture").GetComponentsInChildren<UILabel>(true);
				labelsSpecialRune = transformRunes.FindChild("2").FindChild("ButtonCapture").GetComponentsInChildren<UILabel>(true);
			}
        }

        //Set the originalFirstGameObject
        originalFirstGameObject = firstGameObject;

        //Set the previousShopItems
        previousShopItems = new List<Shop_item> ();

        //Set the confirmed evolution
        if (gameObjectConfirmedEvolution != null) 
        {
            textureBackgroundConfirmendEvolution = gameObjectConfirmedEvolution.transform.FindChild ("Runemal").FindChild ("Background").GetComponent<UITexture> ();
            textureRunemalConfirmendEvolution = gameObjectConfirmedEvolution.transform.FindChild ("Runemal").FindChild ("Image").GetComponent<UITexture> ();
            labelConfirmedEvolution = gameObjectConfirmedEvolution.transform.FindChild ("Label").GetComponent<UILabel> ();
        }

        //Set the nameLevelToLoadOnClickButtonConfirmed to string.Empty
        nameLevelToLoadOnClickButtonConfirmed = string.Empty;
    }

    /// <summary>
    /// On the click event of the button use, this method shows the group of items of a type
    /// </summary>
    /// <param name="canUse">True if the user can use the potion</param>
    /// <param name="type">Type of the group of items to show</param>
    /// <param name="subtype">Subtype of the potion to use</param>
    public void onClickButtonUse(bool canUse, Runemals_object.enum_type_object type, int subtype)
    {
        //Store the typeToUse and the subtypeToUse
        if (canUse) 
        {
            typeToUse = type;
            subtypeToUse = subtype;
            
            switch (type) 
            {
                //If the type is Runemals_object.enum_type_object.HEALTH_POTION, the firstGameObject must be hided and the gameObjectParentPanelGridPortraitRunemals enabled with PanelGridPortraitRunemalsManager.ShowRunemal.CAN_USE_HEAL_POTION and the index -1
                case Runemals_object.enum_type_object.HEALTH_POTION:
                    firstGameObject.SetActive (false);
                    // "-1" is passed as the runemal id to enableGameObject with the heal filter; the
                    // target is chosen later in onClickButtonUseOnRunemal.
                    scriptPanelGridPortraitRunemalsManager.enableGameObject (PanelGridPortraitRunemalsManager.ShowRunemal.CAN_USE_HEAL_POTION, "-1");
                    break;
                //If the type is Runemals_object.enum_type_object.REBIRTH_POTION, the firstGameObject must be hided and the gameObjectParentPanelGridPortraitRunemals enabled with PanelGridPortraitRunemalsManager.ShowRunemal.DEAD and the index -1
                case Runemals_object.enum_type_object.REBIRTH_POTION:
                    firstGameObject.SetActive (false);
                    scriptPanelGridPortraitRunemalsManager.enableGameObject (PanelGridPortraitRunemalsManager.ShowRunemal.DEAD, "-1");
                    break;
                //If the type is Runemals_object.enum_type_object.ENERGY_POTION
                case Runemals_object.enum_type_object.ENERGY_POTION:
                    // Energy potions apply to the user, so no runemal is chosen; a null id selects
                    // the text without a runemal name.
                    configurePopUpToConfirmUse (type, subtype, null, firstGameObject);
                    break;
            }                
        } 
        else 
        {
            StartCoroutine (showGroupOfShopItem (type, firstGameObject));
        }
    }

    /// <summary>
    /// Sets the activation behavior of firstGameObject
    /// </summary>
    /// <param name="value">Value</param>
    private void setActiveFirstGameObject(bool value)
    {
        //If the firstGameObject is not null, it must be enabled or hide, and if the firstGameObject is gameObjectRunemalInformation, it must be setted with the gameObjectRunemalInformationCard
        if (firstGameObject != null) 
        {
            firstGameObject.SetActive (value);
            // After the runemal information screen has been shown once, the flow continues with
            // the information card as its first object.
            if (scriptRunemalInformationManager != null && firstGameObject == scriptRunemalInformationManager.gameObject) 
            {
                firstGameObject = scriptRunemalInformationCard.gameObject;
            }
        } 
        else 
        {
            firstGameObject = originalFirstGameObject;
        }
    }

    /// <summary>
    /// When the user clicks the button use, the method use the potion in the runemal
    /// </summary>
    /// <param name="userRunemalId">User runemal id</param>
    public void onClickButtonUseOnRunemal(int userRunemalId)
    {
        this.userRunemalId = userRunemalId;
        gameObjectParentPanelGridPortraitRunemals.SetActive (false);
        StartCoroutine (useOnRunemal ());
    }

    /// <summary>
    /// Use the runemal potion on runemal
    /// </summary>
    /// <returns>IEnumerator</returns>
    public IEnumerator useOnRunemal()
    {
        // The screen is refreshed and the first object shown again only after the server call
        // ends.
        yield return StartCoroutine (Singleton<Server_api>.Instance.use_runemal_potion ((int)typeToUse, subtypeToUse, userRunemalId));
        setScreenData (false);
        setActiveFirstGameObject (true);
    }

    /// <summary>
    /// When the user clicks the confirm button of the pop-up confirmed, the typeToUse will be used
    /// </summary>
    public IEnumerator onClickButtonConfirmUse()
    {
        bool usedEnergyPotion = false;

        //If the typeToUse is a potion to use on a runemal
        if (Runemals_object.isHealthPotionOnRunemal (typeToUse)) 
        {
            yield return StartCoroutine (Singleton<Server_api>.Instance.use_runemal_potion ((int)typeToUse, subtypeToUse, userRunemalId));
        } 
        else if (typeToUse == Runemals_object.enum_type_object.ENERGY_POTION) 
        {
            yield return StartCoroutine (Singleton<Server_api>.Instance.use_energy_potion (subtypeToUse));
            usedEnergyPotion = true;
        } 
        else if (typeToUse == Runemals_object.enum_type_object.RUNE) 
        {
            yield return StartCoroutine (Singleton<Server_api>.Instance.capture_runemal (subtypeToUse));
        }

        //Refresh the user information
        setScreenData(usedEnergyPotion);

        //Hide the pop-up confirm use
        gameObjectPopUpToConfirmUse.SetActive(false);

        //If the typeToUse is different to Runemals_object.enum_type_object.RUNE
        if (typeToUse != Runemals_object.enum_type_object.RUNE) 
        {
            gameObjectPopUpToConfirmUse.SetActive (false);
            setActiveFirstGameObject (true);
        }
    }

    /// <summary>
    /// When the user try to capture a runemal and his fails, the method configurePopUpConfirmedMissCapture
    /// </summary>
    private void configurePopUpConfirmedMissCapture()
    {
        labelPopUpConfirmed.text = getTextLabelPopUpConfirmedMissCapture ();
        gameObjectPopUpConfirmed.SetActive (true);
    }

    /// <summary>
    /// Returns the text to be showed in the labelPopUpConfirmed
    /// </summary>
    /// <returns>The text to be showed in the labelPopUpConfirmed</returns>
    private string getTextLabelPopUpConfirmedMissCapture()
    {
        StartCoroutine (coroutineplaySfxNoCapture ());

        String text = Singleton<LocaleManager>.Instance.getString ("miss_capture");
        text = text.Replace ("[name]", Singleton<End_quest>.Instance.Name);
        return text;
    }

    private IEnumerator coroutineplaySfxNoCapture()
    {
        // Music is muted while the sound plays and re-enabled after a fixed 2 seconds, not when
        // the sound ends.
        Singleton<AudioManager>.Instance.setEnableMusic (false);
        Singleton<AudioManager>.Instance.playSFX ("runemal_nocapture");

        //Wait for the music to be finished
        yield return new WaitForSeconds (2.0f);
        Singleton<AudioManager>.Instance.setEnableMusic (true);
    }
		
    /// <summary>
    /// Sets the group of shop items of the current shop
    /// </summary>
    /// <returns>IEnumerator</returns>
    /// <param name="type">Type</param>
    /// <param name="previousGameObject">Previous game object.</param>
    private IEnumerator showGroupOfShopItem(Runemals_object.enum_type_object type, GameObject previousGameObject)
    {
        //Obtain the shop configuration
        yield return StartCoroutine (Singleton<Server_api>.Instance.shop_config());

        //If the wasn't opened from the map screen, the user enter in the shop and the previous game object must be hided.
        if (previousGameObject != null) 
        {
            // Only objects placed directly under a parent named PopUps are hidden, so screens
            // outside it stay visible behind the shop.
            if (previousGameObject.transform.parent.name == "PopUps") 
            {
                previousGameObject.SetActive (false);
            }
        }

        //Generate the group of shop items in the grid
        scriptGroupOfShopItemManager.generateGroupOfShopItem (gameObjectGridScrollViewGroupOfShopItem, type, true);

        //Show the group of shop item game object in order to see the shop items
        gameObjectGroupOfShopItem.SetActive (false);
        gameObjectGroupOfShopItem.SetActive (true);

        //Updates the anchors of the panel to be sure that it fits in its parent.
        panelScrollViewGroupOfShopItem.UpdateAnchors ();
    }

    /// <summary>
    /// Configures the pop-up to confirm use
    /// </summary>
    /// <param name="type">Type</param>
    /// <param name="subtype">Subtype</param>
    /// <param name="userRunemalId">User runemal id</param>
    /// <param name="previousGameObject">The previous game object of the pop-up confirm use</param>
    private void configurePopUpToConfirmUse(Runemals_object.enum_type_object type, int subtype, int? userRunemalId, GameObject previousGameObject)
    {
        labelPopUpToConfirmUse.text = getTextLabelPopUpToConfirmUse (type, subtype, userRunemalId);
        scriptOnClickButtonCancelUse.previousGameObject = previousGameObject;
        scriptOnClickButtonCancelUse.currentGameObject = gameObjectPopUpToConfirmUse;
        gameObjectPopUpToConfirmUse.SetActive (true);
    }

    /// <summary>
    /// Returns the text to be showed in the labelPopUpToConfirmUse
    /// </summary>
    /// <param name="type">Type</param>
    /// <param name="subtype">Subtype</param>
    /// <param name="userRunemalId">User runemal id</param>
    /// <returns>The text to be showed in the labelPopUpToConfirmUse</returns>
    private string getTextLabelPopUpToConfirmUse(Runemals_object.enum_type_object type, int subtype, int? userRunemalId)
    {
        String text;

        // Without a runemal id the text is the item description only; with an id it names the
        // item, its description and the target runemal.
        if (userRunemalId == null) 
        {
            Runemals_object currentRuneObject = Array.Find (Singleton<Runemals_objects>.Instance.Array_objects, x => x.Type_object == type && x.Subtype == subtype);
            String nameItem = Singleton<LocaleManager>.Instance.getString (currentRuneObject.Id_text + "_description");
            text = Singleton<LocaleManager>.Instance.getString ("use");
            text = text.Replace ("[item desc]", nameItem);
        } 
        else 
        {
            Runemals_object currentRuneObject = Array.Find (Singleton<Runemals_objects>.Instance.Array_objects, x => x.Type_object == type && x.Subtype == subtype);
            String nameItem = Singleton<LocaleManager>.Instance.getString (currentRuneObject.Id_text) + ": " + Singleton<LocaleManager>.Instance.getString (currentRuneObject.Id_text + "_description");
            text = Singleton<LocaleManager>.Instance.getString ("use_on_runemal");
            text = text.Replace ("[item]: [item desc]", nameItem);
            // The id is boxed as int? and turned into a string to look up the runemal dictionary,
            // whose keys are strings.
            text = text.Replace ("[name]", Singleton<Runemals>.Instance.Dictionary_runemals [userRunemalId.ToString ()].Name);
        }

        return text;
    }

    /// <summary>
    /// On the click event of the button buy
    /// </summary>
    /// <param name="item">Shop item selected to be bought</param>
    public void onClickButtonBuy(Shop_item item)
    {
        //If the product is a video ad
        Singleton<AnalyticManager>.Instance.DesignEvent ("tryBuyProduct:" + item.Product_id);
        // A price of zero marks a rewarded video offer rather than a purchase.
        if (item.Price == 0) 
        {
            StartCoroutine (showAd ());
        } 
        else 
        {
            //If the user has the enough stock
            if (item.userHasEnoughStock ()) {
                productId = item.Product_id;
                typeToBuy = item.type;
                subtypeToBuy = item.subtype;
                quantityToPurchase = item.Quantity_purchase;
                configurePopUpToConfirmBuy (item);
            } else {
                shopItem = item;
                configurePopUpToConfirmShop (item);
            }
        }
    }

    /// <summary>
    /// Shows the incentived video ad
    /// </summary>
    /// <returns>IEnumerator</returns>
    private IEnumerator showAd()
    {
        //Show the incentived video ad
        if (!Singleton<ValriRixManager>.Instance.showIncentivedVideoAd()) 
        {
            //No more videos
            gameObjectPopUpNoMoreVideos.SetActive (true);
        } 
        else 
        {
            //Wait while the user is watching the video ad
            while (!Singleton<ValriRixManager>.Instance.adfinished) 
            {
                yield return new WaitForSeconds (0.5f);
            }

            //Refresh the user information
            setScreenData (false);
        }
    }

    /// <summary>
    /// Shows the pop-up confirm buy
    /// </summary>
    /// <param name="item">Shop item</param>
    private void configurePopUpToConfirmBuy(Shop_item item)
    {
        // Hard currency purchases skip the confirm pop-up and buy at once.
        if (item.Type_currency == Shop_item.enum_type_currency.HARD_CURRENCY) 
        {
            StartCoroutine (onClickButtonConfirmBuy ());
        } 
        else 
        {
            labelPopUpToConfirmBuy.text = getTextLabelPopUpToConfirmBuy (true, item);
            scriptOnClickButtonCancelBuy.previousGameObject = getActivatedGroupOfShopItem ();
            scriptOnClickButtonCancelBuy.currentGameObject = gameObjectPopUpToConfirmBuy;
            gameObjectPopUpToConfirmBuy.SetActive (true);
        }
    }

    /// <summary>
    /// Shows the pop-up confirm shop
    /// </summary>
    /// <param name="item">Shop item</param>
    private void configurePopUpToConfirmShop(Shop_item item)
    {
        labelPopUpToConfirmShop.text = getTextLabelPopUpToConfirmBuy (false, item);
        scriptOnClickButtonCancelShop.previousGameObject = getActivatedGroupOfShopItem ();
        scriptOnClickButtonCancelShop.currentGameObject = gameObjectPopUpToConfirmShop;
        gameObjectPopUpToConfirmShop.SetActive (true);
    }

    /// <summary>
    /// Returns the text to be showed in the label of the pop-up confirm buy
    /// </summary>
    /// <param name="userHasEnoughStock">True if the user has a enough stock of the currency</param>
    /// <param name="shopItem">Shop item to be bought</param>
    /// <returns>The text to be showed in the label of the pop-up confirm buy</returns>
    private string getTextLabelPopUpToConfirmBuy(bool userHasEnoughStock, Shop_item shopItem)
    {
        //Generate the text to be used in the pop up
        if (userHasEnoughStock) {
            String text;

            //Create the pop up buy
            text = Singleton<LocaleManager>.Instance.getString ("buy2");
            string idTextShopItem = getIdTextShopItem (shopItem.type, shopItem.subtype);
            string nameItem = Singleton<LocaleManager>.Instance.getString (idTextShopItem).ToLower ();

            // Coins and crystals keep the short buy2 text; any other item uses the buy text, which
            // also has a description.
            if (shopItem.type != Runemals_object.enum_type_object.COINS_EXCHANGE && shopItem.type != Runemals_object.enum_type_object.CRYSTALS) 
            {
                text = Singleton<LocaleManager>.Instance.getString ("buy");
                text = text.Replace ("[item desc]", Singleton<LocaleManager>.Instance.getString (idTextShopItem + "_description"));
            }

            text = text.Replace ("[num]", shopItem.Quantity_purchase.ToString());
            text = text.Replace ("[item]", nameItem);

            // When the item's currency matches a shop group, the price is shown with that
            // currency's name; otherwise the whole price text is the market price of the product.
            Group_of_shop_items group = Array.Find (Singleton<Shop>.Instance.Array_shop, x => x.Type == shopItem.translateFromTypeCurrencyToType());
            if (group != null) 
            {
                text = text.Replace ("[price]", shopItem.Price.ToString ());
                text = text.Replace ("[currency]", Singleton<LocaleManager>.Instance.getString (group.Id_text).ToLower ());
            } 
            else 
            {
                text = text.Replace ("[price] [currency]", Singleton<Server_api>.Instance.marketPrice (shopItem.Product_id));
            }

            return text;
        } else {
            String text;

            //Create the pop up buy
            text = Singleton<LocaleManager>.Instance.getString ("not_have_enough");
            // Unlike the branch above, group is not checked for null before use.
            Group_of_shop_items group = Array.Find (Singleton<Shop>.Instance.Array_shop, x => x.Type == shopItem.translateFromTypeCurrencyToType());
            String namegGroup = Singleton<LocaleManager>.Instance.getString (group.Id_text).ToLower ();
            text = text.Replace ("[currency]", namegGroup);

            return text;
        }
    }

    /// <summary>
    /// Returns the id text of the specific shop item
    /// </summary>
    /// <param name="type">Type</param>
    /// <param name="subtype">Subtype</param>
    /// <returns>The id text of the specific shop item</returns>
    private string getIdTextShopItem(Runemals_object.enum_type_object type, int subtype)
    {
        if (type == Runemals_object.enum_type_object.COINS_EXCHANGE) 
        {
            return "coins";
        } 
        if (type == Runemals_object.enum_type_object.CRYSTALS) 
        {
            return "crystals";
        } 
        Runemals_object currentRuneObject = Array.Find (Singleton<Runemals_objects>.Instance.Array_objects, x => x.Type_object == type && x.Subtype == subtype);
        return currentRuneObject.Id_text;
    }

    /// <summary>
    /// On the click event of the confirm buy button, the service buy_product is called
    /// </summary>
    public IEnumerator onClickButtonConfirmBuy()
    {
        //The user tries to buy the item
        yield return StartCoroutine (Singleton<Server_api>.Instance.buyProduct (productId));

        //Refresh the user information
        setScreenData (false);

        //If the current response is 0, there were no errors.
        if(Singleton<Server_api>.Instance.lastResponse == Response_status.response_status_type.OK)
        {
            getActivatedGroupOfShopItem().SetActive(false);
            gameObjectPopUpToConfirmBuy.SetActive(false);
            goBackGroupOfShopItem(gameObjectPopUpConfirmed);
        }
    }

    /// <summary>
    /// Goes back to the group of shop item
    /// </summary>
    /// <param name="previousGameObject">Previous game object</param>
    private void goBackGroupOfShopItem(GameObject previousGameObject)
    {
        //If the length of the previous groups is not 0, the method must configure the previous group
        int sizePreviousShopItems = previousShopItems.Count;
        int sizePreviousShopItemsWithoutTheFirst = 0;

        if (Application.loadedLevelName == "Shop") 
        {
            sizePreviousShopItemsWithoutTheFirst = 1;
        }

        //If the user enters in the shop from the inventory, shop or from a quest, the length of the shop items must be longer than one.
        if (sizePreviousShopItems > sizePreviousShopItemsWithoutTheFirst) 
        {
            // Reopens the group of the last item pushed by onClickButtonConfirmShop, then pops it,
            // so each back step unwinds one currency detour.
            StartCoroutine(showGroupOfShopItem(previousShopItems[sizePreviousShopItems - 1].type, previousGameObject));
            previousShopItems.RemoveAt(sizePreviousShopItems - 1);
        } 
        else 
        {
            // Nothing left to unwind: the history is reset and the caller's pop-up is hidden
            // before returning to where the flow started.
            previousShopItems = new List<Shop_item>();
            previousGameObject.SetActive(false);

            // A non-zero id means the flow came from selling; the card is not reshown because that
            // runemal no longer exists, and the id is reset to 0 so later back steps take the
            // other branch.
            if (userRunemalIdToSell != 0) 
            {
                if (firstGameObject != scriptRunemalInformationCard.gameObject) 
                {
                    firstGameObject.SetActive (true);
                }

                if (scriptTeamInformationListOfRunemals != null) 
                {
                    scriptTeamInformationListOfRunemals.configureTeam ();
                }

                if (scriptPanelGridPortraitRunemalsManager != null) {
                    scriptPanelGridPortraitRunemalsManager.enableGameObject (PanelGridPortraitRunemalsManager.ShowRunemal.ALL_EXCEPT_TEAM, "-1");
                }

                userRunemalIdToSell = 0;
                gameObjectButtonBack.SetActive (true);
            } 
            else 
            {
                setActiveFirstGameObject(true);
            }
        }
    }

    /// <summary>
    /// On the click event of the poop-up confirm shop, show the group of shop items
    /// </summary>
    public void onClickButtonConfirmShop()
    {
        if (shopItem != null) 
        {
            previousShopItems.Add (shopItem);

            // NULL means no shop group exists for this currency; the item is still pushed to
            // the history in that case.
            if (shopItem.translateFromTypeCurrencyToType () != Runemals_object.enum_type_object.NULL) 
            {
                StartCoroutine (showGroupOfShopItem (shopItem.translateFromTypeCurrencyToType (), gameObjectPopUpToConfirmShop));
            }
        } 
        else 
        {
            StartCoroutine (showGroupOfShopItem (typeObjectShopAux, gameObjectPopUpToConfirmShop));
        }
    }

    /// <summary>
    /// On the click event of the click back
    /// </summary>
    public void onClickButtonBackInventoryAndShop()
    {
        goBackGroupOfShopItem (getActivatedGroupOfShopItem ());
    }

    /// <summary>
    /// Refreshes the information in the screens
    /// </summary>
    /// <param name="usedEnergyPotion">True if the user used an energy potion</param>
    private void setScreenData(bool usedEnergyPotion)
    {
        if (scriptInventoryScreenManager != null) 
        {
            scriptInventoryScreenManager.setInventoryScreen ();
        }

        if (scriptUserInformation != null) 
        {
            scriptUserInformation.setUserInformation (usedEnergyPotion);
        }

        // While an evolution is pending the card is refreshed with its id; evolve resets the id to
        // 0 only after this refresh has run.
        if (userRunemalIdToEvolve != 0) 
        {
            scriptRunemalInformationCard.setCard (userRunemalIdToEvolve.ToString ());
        }

        if (labelsRegularRune != null && labelsSpecialRune != null) 
        {
            for (int i = 0; i < labelsRegularRune.Length; i++) 
            {
                labelsRegularRune [i].text = getTextLabelButtonRune (1);
            }

            for (int i = 0; i < labelsSpecialRune.Length; i++) 
            {
                labelsSpecialRune [i].text = getTextLabelButtonRune (2);
            }
        }
    }

    #region Runemals methods

    /// <summary>
    /// Returns the game object gameObjectGroupOfShopItem if it's activated, if not, returns the firstGameObject.
    /// </summary>
    /// <returns>The previous game object to gameObjectGroupOfShopItem</returns>
    private GameObject getActivatedGroupOfShopItem()
    {
        if (gameObjectGroupOfShopItem.activeSelf) 
        {
            return gameObjectGroupOfShopItem;
        } 
        else 
        {
            return firstGameObject;
        }
    }

    /// <summary>
    /// On the click event of the button confirmed
    /// </summary>
    public void onClickButtonConfirmed()
    {
        //Depending on the type, the game must be redirected to some level
        if (nameLevelToLoadOnClickButtonConfirmed.Length > 0) 
        {
            // A non-empty scene name is only set after a missed capture; otherwise confirmation
            // returns through the shop history.
            Singleton<Server_api>.Instance.cargaScena (nameLevelToLoadOnClickButtonConfirmed, Application.loadedLevelName != "ExpScreen");
        } 
        else 
        {
            goBackGroupOfShopItem (gameObjectPopUpConfirmed);
        }
    }

    /// <summary>
    /// On the click event of the button evolve, the configurePopUpToConfirmEvolve must be called with the corresponding parameters
    /// </summary>
    /// <param name="userRunemalIdToEvolve">User runemal id to evolve</param>
    public void onClickButtonEvolve(int userRunemalIdToEvolve)
    {
        this.userRunemalIdToEvolve = userRunemalIdToEvolve;
        configurePopUpToConfirmEvolve (userRunemalIdToEvolve);
    }

    /// <summary>
    /// Configures the game object popUpToConfirmation
    /// </summary>
    /// <param name="userRunemalIdToEvolve">User runemal id to evolve</param>
    public void configurePopUpToConfirmEvolve(int userRunemalIdToEvolve)
    {
        GameObject previousGameObject = firstGameObject;
        labelPopUpToConfirmEvolve.text = getTextLabelPopUpToConfirmEvolve (userRunemalIdToEvolve);
        scriptOnClickButtonCancelEvolve.previousGameObject = previousGameObject;
        scriptOnClickButtonCancelEvolve.currentGameObject = gameObjectPopUpToConfirmEvolve;
        gameObjectPopUpToConfirmEvolve.SetActive (true);
    }

    /// <summary>
    /// Returns the text to be showed in the labelPopUpToConfirmEvolve
    /// </summary>
    /// <param name="userRunemalIdToEvolve">User runemal id to evolve</param>
    /// <returns>The text to be showed in the labelPopUpToConfirmEvolve</returns>
    private string getTextLabelPopUpToConfirmEvolve(int userRunemalIdToEvolve)
    {
        String text;

        text = Singleton<LocaleManager>.Instance.getString ("evolve");
        Runemal evolveRunemal = Singleton<Runemals>.Instance.Dictionary_runemals [userRunemalIdToEvolve.ToString()];
        text = text.Replace ("[name]", evolveRunemal.Name);
        text = text.Replace ("[price]", evolveRunemal.Coins_to_evolve.ToString ());

        return text;
    }

    /// <summary>
    /// On the click event of the button confirmEvolve, the evolution will be executed, if not the configurePopUpToConfirmShopEvolve will be called.
    /// </summary>
    public void onClickButtonConfirmEvolve()
    {
        // Evolving needs at least Coins_to_evolve coins; with fewer, the coin shop is offered and
        // the evolve pop-up is hidden.
        if (Singleton<User>.Instance.Coins >= Singleton<Runemals>.Instance.Dictionary_runemals [userRunemalIdToEvolve.ToString()].Coins_to_evolve) 
        {
            StartCoroutine (evolve ());
        } 
        else 
        {
            shopItem = null;
            typeObjectShopAux = Runemals_object.enum_type_object.COINS_EXCHANGE;
            configurePopUpToConfirmShopEvolve ();
        }
    }

    /// <summary>
    /// Configures the game object popUpToConfirmation
    /// </summary>
    private void configurePopUpToConfirmShopEvolve()
    {
        labelPopUpToConfirmShop.text = getTextLabelPopUpToConfirmShopEvolve ();
        scriptOnClickButtonCancelShop.previousGameObject = getActivatedGroupOfShopItem ();
        scriptOnClickButtonCancelShop.currentGameObject = gameObjectPopUpToConfirmShop;
        gameObjectPopUpToConfirmEvolve.SetActive (false);
        gameObjectPopUpToConfirmShop.SetActive (true);
    }

    /// <summary>
    /// Returns the text to be showed in the labelPopUpToConfirmShop
    /// </summary>
    /// <returns>The text to be showed in the labelPopUpToConfirmShop</returns>
    private string getTextLabelPopUpToConfirmShopEvolve()
    {
        String text;

        //Create the pop up buy
        text = Singleton<LocaleManager>.Instance.getString ("not_have_enough");
        // Coin items ignore the subtype, so -1 is just a filler value.
        string currencyName = Singleton<LocaleManager>.Instance.getString (getIdTextShopItem (Runemals_object.enum_type_object.COINS_EXCHANGE, -1)).ToLower();
        text = text.Replace ("[currency]", currencyName);
        return text;
    }

    /// <summary>
    /// The conection with the database is successful and the evolution is executed.
    /// </summary>
    /// <returns>IEnumerator</returns>
    private IEnumerator evolve()
    {
        String nameBeforeEvolve = Singleton<Runemals>.Instance.Dictionary_runemals [userRunemalIdToEvolve.ToString()].Name;
        Singleton<ShareManager>.Instance.RunemalEvolvedOldName = nameBeforeEvolve;
        // The name is read and stored before the server call, because after evolving the same id
        // returns the new name.
        configureConfirmedEvolutionBefore ();

        //The user tries to evolve
        yield return StartCoroutine (Singleton<Server_api>.Instance.evolve_runemal (userRunemalIdToEvolve));

        //Refresh the user information
        setScreenData (false);

        //Play sfx when an runemal is evolved
        Singleton<AudioManager>.Instance.playSFX ("runemal_evolve");

        // Passes the name taken before the evolution, since the dictionary now holds the evolved
        // name.
        configureConfirmedEvolutionAfter (nameBeforeEvolve);
    }

    /// <summary>
    /// Configures the gameObjectConfirmedEvolution 
    /// </summary>
    private void configureConfirmedEvolutionBefore()
    {
        gameObjectPopUpToConfirmEvolve.SetActive (false);
        gameObjectConfirmedEvolution.SetActive (true);

        Runemal evolvedRunemalBefore = Singleton<Runemals>.Instance.Dictionary_runemals [userRunemalIdToEvolve.ToString()];
        Singleton<ResourceManager>.Instance.setImage (textureBackgroundConfirmendEvolution, "capture/" + ((int)evolvedRunemalBefore.Element).ToString() + ".bytes");
        Singleton<ResourceManager>.Instance.setRunemalImage (textureRunemalConfirmendEvolution, evolvedRunemalBefore.Runemal_id, ResourceManager.RunemalImageType.LARGE);
        labelConfirmedEvolution.text = getTextEvolving ();
    }

    /// <summary>
    /// Sets the label text "Evolving"
    /// </summary>
    /// <returns>the text to be showed in the label "Evolving"</returns>
    private string getTextEvolving()
    {
        String text = Singleton<LocaleManager>.Instance.getString ("evolving");
        text = text.Replace ("[name]", Singleton<Runemals>.Instance.Dictionary_runemals [userRunemalIdToEvolve.ToString ()].Name);
        return text;
    }

    /// <summary>
    /// Configures the gameObjectConfirmedEvolution 
    /// </summary>
    /// <param name="nameBeforeEvolve">The name bit before the current evolution</param>
    private void configureConfirmedEvolutionAfter(String nameBeforeEvolve)
    {
        labelConfirmedEvolution.text = getTextLabelPopUpConfirmedEvolution (nameBeforeEvolve);
        Singleton<ResourceManager>.Instance.setRunemalImage (textureRunemalConfirmendEvolution, Singleton<Runemals>.Instance.Dictionary_runemals [userRunemalIdToEvolve.ToString()].Runemal_id, ResourceManager.RunemalImageType.LARGE);
        Singleton<ShareManager>.Instance.RunemalEvolvedName = Singleton<Runemals>.Instance.Dictionary_runemals [userRunemalIdToEvolve.ToString()].Name;
        // Cleared after the name and image are read, so the following setScreenData calls stop
        // refreshing the card; getTextLabelPopUpConfirmedEvolution must be called before this
        // line, as it reads the id.
        userRunemalIdToEvolve = 0;

        StartCoroutine (capturaEvolve ());
    }

    /// <summary>
    /// Captures the image of the runemal evolved
    /// </summary>
    /// <returns>IEnumerator</returns>
    private IEnumerator capturaEvolve()
    {
        // Waits one second so the new images and label are drawn before the screenshot is taken,
        // then waits for the end of the frame because ReadPixels reads the rendered frame.
        yield return (new WaitForSeconds (1));
        yield return new WaitForEndOfFrame ();

        UIWidget tmp = textureRunemalConfirmendEvolution.GetComponent<UIWidget> ();
        Vector3 bottomLeft = UICamera.currentCamera.WorldToScreenPoint (tmp.worldCorners [0]);
        Vector3 topRight = UICamera.currentCamera.WorldToScreenPoint (tmp.worldCorners [2]);

        float x = bottomLeft.x;
        float y = bottomLeft.y;
        float w = topRight.x - x;
        float h = topRight.y - y;

        // Width and height are truncated to int while x and y stay float, so a widget at 100.6 to
        // 300.2 on screen gives a 199 pixel wide texture; ReadPixels must run after
        // WaitForEndOfFrame or the back buffer is not ready to read.
        Texture2D tex = new Texture2D ((int)w, (int)h);
        tex.ReadPixels (new Rect (x, y, w, h), 0, 0);
        tex.Apply ();

        byte[] bytes = tex.EncodeToPNG ();
        Destroy (tex);

        // Overwrites the same evolution snapshot file each time, so only the most recent evolution
        // is kept.
        System.IO.File.WriteAllBytes (Constants.SCREENSHOT_EVOLVE_FILE, bytes);
    }

    /// <summary>
    /// Returns the text to be showed in the labelPopUpConfirmedEvolution
    /// </summary>
    /// <param name="nameBeforeEvolve">The name of the runemal before evolution</param>
    /// <returns>The text to be showed in the labelPopUpConfirmedEvolution</returns>
    private string getTextLabelPopUpConfirmedEvolution(String nameBeforeEvolve)
    {
        String text;

        //Create the pop up buy
        text = Singleton<LocaleManager>.Instance.getString ("evolved");
        text = text.Replace ("[name]", nameBeforeEvolve);
        text = text.Replace ("[name2]", Singleton<Runemals>.Instance.Dictionary_runemals [userRunemalIdToEvolve.ToString()].Name);

        return text;
    }

    /// <summary>
    /// On the click event of the button continue
    /// </summary>
    public void onClickButtonContinueEvolve()
    {
        goBackGroupOfShopItem (gameObjectConfirmedEvolution);
    }

    /// <summary>
    /// Opens the pop-up confirm sell
    /// </summary>
    /// <param name="userRunemalIdToSell">User runemal id to sell</param>
    public void onClickButtonSell(int userRunemalIdToSell)
    {
        this.userRunemalIdToSell = userRunemalIdToSell;
        configurePopUpToConfirmSell (userRunemalIdToSell);
    }

    /// <summary>
    /// Configures the game object popUpToConfirmSell
    /// </summary>
    /// <param name="userRunemalIdToSell">User runemal id to sell</param>
    public void configurePopUpToConfirmSell(int userRunemalIdToSell)
    {
        GameObject previousGameObject = scriptRunemalInformationCard.gameObject;
        labelPopUpToConfirmSell.text = getTextLabelPopUpToConfirmSell (userRunemalIdToSell);
        scriptOnClickButtonCancelSell.previousGameObject = previousGameObject;
        scriptOnClickButtonCancelSell.currentGameObject = gameObjectPopUpToConfirmSell;
        gameObjectPopUpToConfirmSell.SetActive (true);
    }

    /// <summary>
    /// Returns the text to be showed in the labelPopUpConfirmSell
    /// </summary>
    /// <param name="userRunemalIdToSell">User runemal id to sell</param>
    /// <returns>The text to be showed in the labelPopUpConfirmSell</returns>
    private string getTextLabelPopUpToConfirmSell(int userRunemalIdToSell)
    {
        String text;

        //Create the pop up buy
        text = Singleton<LocaleManager>.Instance.getString ("sell");
        Runemal sellRunemal = Singleton<Runemals>.Instance.Dictionary_runemals [userRunemalIdToSell.ToString()];
        text = text.Replace ("[name]", sellRunemal.Name);
        text = text.Replace ("[price]", sellRunemal.Sell_price.ToString ());

        return text;
    }

    /// <summary>
    /// On the click event of the confirm sell button
    /// </summary>
    public void onClickButtonConfirmSell()
    {
        StartCoroutine (sell ());
    }

    /// <summary>
    /// The connection with the database was successful and the user runemal has been sold
    /// </summary>
    /// <returns>IEnumerator</returns>
    public IEnumerator sell()
    {
        yield return StartCoroutine (Singleton<Server_api>.Instance.sell_runemal (userRunemalIdToSell));

        //Refresh the user information
        setScreenData (false);

        // In ExpScreen a sale returns straight to Map; in other scenes the card and pop-up close
        // and the flow goes back through the shop history.
        if (Application.loadedLevelName == "ExpScreen") 
        {
            Singleton<Server_api>.Instance.cargaScena("Map", false);
        }
        else 
        {
            scriptRunemalInformationCard.gameObject.SetActive (false);
            gameObjectPopUpToConfirmSell.SetActive (false);
            goBackGroupOfShopItem(gameObjectPopUpConfirmed);
        }
    }

    /// <summary>
    /// Configures the game object gameObjectPopUpConfirmed with the confirm sell text
    /// </summary>
    private void configurePopUpConfirmedSell(string name, string sellPrice)
    {
        labelPopUpConfirmed.text = getTextLabelPopUpConfirmedSell (name, sellPrice);
        gameObjectPopUpToConfirmSell.SetActive (false);
        gameObjectPopUpConfirmed.SetActive (true);
    }

    /// <summary>
    /// Returns the text to be showed in the confirm sell
    /// </summary>
    /// <returns>The text to be showed in the confirm sell</returns>
    private string getTextLabelPopUpConfirmedSell(string name, string sellPrice)
    {
        String text;

        //Create the pop up buy
        text = Singleton<LocaleManager>.Instance.getString ("sold");
        text = text.Replace ("[name]", name);
        text = text.Replace ("[price]", sellPrice);

        return text;
    }
    #endregion

    #region Fountain methods
    /// <summary>
    /// On the click event of the offer button
    /// </summary>
    public void onClickButtonOffer()
    {
        // During the first-offer tutorial step the offer is made at once, with no cost check or
        // confirm pop-up, and back is hidden until the tutorial continues.
        if (Singleton<User>.Instance.Tutorial_step == User.Tutorial_step_enum.FIRST_OFFER) 
        {
            gameObjectButtonBack.SetActive (false);
            getActivatedGroupOfShopItem ().SetActive (false);
            StartCoroutine (offer());
        } 
        else 
        {
            // The offer needs at least Cost_offer_fountain crystals; with fewer, the crystal shop
            // is offered.
            if (Singleton<User>.Instance.Crystals >= Singleton<User>.Instance.Cost_offer_fountain) 
            {
                configurePopUpToConfirmOffer ();
            } 
            else 
            {
                shopItem = null;
                typeObjectShopAux = Runemals_object.enum_type_object.CRYSTALS;
                configurePopUpToConfirmShopOffer ();
            }
        }
    }

    /// <summary>
    /// Configures the game object popUpToConfirmation
    /// </summary>
    private void configurePopUpToConfirmOffer()
    {
        labelPopUpToConfirmOffer.text = Singleton<LocaleManager>.Instance.getString ("offer").Replace ("[cost]", Singleton<User>.Instance.Cost_offer_fountain.ToString ());
        scriptOnClickButtonCancelOffer.previousGameObject = getActivatedGroupOfShopItem();
        scriptOnClickButtonCancelOffer.currentGameObject = gameObjectPopUpToConfirmOffer;
        gameObjectPopUpToConfirmOffer.SetActive (true);
    }

    /// <summary>
    /// Configures the game object popUpToConfirmation
    /// </summary>
    private void configurePopUpToConfirmShopOffer()
    {
        labelPopUpToConfirmShop.text = getTextLabelPopUpToConfirmShopOffer ();
        scriptOnClickButtonCancelShop.previousGameObject = getActivatedGroupOfShopItem ();
        scriptOnClickButtonCancelShop.currentGameObject = gameObjectPopUpToConfirmShop;
        gameObjectPopUpToConfirmShop.SetActive (true);
    }

    /// <summary>
    /// Returns the text to be showed in the labelPopUpToConfirmShop
    /// </summary>
    /// <returns>The text to be showed in the labelPopUpToConfirmShop</returns>
    private string getTextLabelPopUpToConfirmShopOffer()
    {
        string text;

        //Create the pop up buy
        text = Singleton<LocaleManager>.Instance.getString ("not_have_enough");
        // Crystal items ignore the subtype as well.
        string currencyName = Singleton<LocaleManager>.Instance.getString (getIdTextShopItem (Runemals_object.enum_type_object.CRYSTALS, 1)).ToLower();
        text = text.Replace ("[currency]", currencyName);
        return text;
    }

    /// <summary>
    /// On the click event of the button confirm offer
    /// </summary>
    public void onClickButtonConfirmOffer()
    {
        StartCoroutine (offer());
    }

    /// <summary>
    /// The user tries to buy a new runemal and throws it to the fountain in order to see if it's captured and connection with the database is successful
    /// </summary>
    /// <returns>IEnumerator</returns>
    public IEnumerator offer()
    {
        //Tries to capture the runemal
        yield return StartCoroutine (Singleton<Server_api>.Instance.offer_fountain ());

        //The specific button must be hided
        getActivatedGroupOfShopItem().SetActive(false);

        //Refresh the information in the screen
        setScreenData (false);

        //Configure the pop up confirm evolution with the runemal captured
        configureConfirmedOffer ();
    }

    /// <summary>
    /// Configures the gameObjectConfirmedEvolution 
    /// </summary>
    private void configureConfirmedOffer()
    {
        gameObjectPopUpToConfirmOffer.SetActive (false);
        gameObjectConfirmedEvolution.SetActive (true);

        // The result is read from userRunemalIdCapturedOfferFountain, which this class never sets;
        // it must be filled before configureConfirmedOffer runs.
        Runemal offeredRunemal = Singleton<Runemals>.Instance.Dictionary_runemals [userRunemalIdCapturedOfferFountain.ToString()];
        Singleton<ResourceManager>.Instance.setImage (textureBackgroundConfirmendEvolution, "capture/" + ((int)offeredRunemal.Element).ToString () + ".bytes");
        Singleton<ResourceManager>.Instance.setRunemalImage (textureRunemalConfirmendEvolution, offeredRunemal.Runemal_id, ResourceManager.RunemalImageType.LARGE);

        StartCoroutine (playSFXCapture ());

        labelConfirmedEvolution.text = Singleton<LocaleManager>.Instance.getString ("captured").Replace ("[name]", offeredRunemal.Name);
        Singleton<ShareManager>.Instance.RunemalOfferedName = offeredRunemal.Name;

        StartCoroutine (capturaFountain ());
    }

    /// <summary>
    /// Captures the image of the runemal obtained in the fountain
    /// </summary>
    /// <returns>IEnumerator</returns>
    private IEnumerator capturaFountain()
    {
        // Same timing as the evolution snapshot: one second for the textures to appear, then the
        // end of the frame before reading pixels.
        yield return (new WaitForSeconds (1));
        yield return new WaitForEndOfFrame ();

        UIWidget tmp = textureRunemalConfirmendEvolution.GetComponent<UIWidget> ();
        Vector3 bottomLeft = UICamera.currentCamera.WorldToScreenPoint (tmp.worldCorners [0]);
        Vector3 topRight = UICamera.currentCamera.WorldToScreenPoint (tmp.worldCorners [2]);

        float x = bottomLeft.x;
        float y = bottomLeft.y;
        float w = topRight.x - x;
        float h = topRight.y - y;

        Texture2D tex = new Texture2D ((int)w, (int)h);
        tex.ReadPixels (new Rect (x, y, w, h), 0, 0);
        tex.Apply ();

        byte[] bytes = tex.EncodeToPNG ();
        Destroy (tex);

        System.IO.File.WriteAllBytes (Constants.SCREENSHOT_FOUNTAIN_FILE, bytes);
    }

    /// <summary>
    /// Play the sfx of capture
    /// </summary>
    /// <returns>IEnumerator</returns>
    private IEnumerator playSFXCapture()
    {
        // Music is muted for a fixed 5 seconds while the capture sound plays.
        Singleton<AudioManager>.Instance.setEnableMusic (false);
        Singleton<AudioManager>.Instance.playSFX ("runemal_capture");

        //Wait for the music to be finished
        yield return new WaitForSeconds (5f);
        Singleton<AudioManager>.Instance.setEnableMusic (true);
    }

    /// <summary>
    /// On the click event of the button continue
    /// </summary>
    public void onClickButtonContinueFountain()
    {
        gameObjectConfirmedEvolution.SetActive (false);
        gameObjectButtonBack.SetActive (true);

        // The tutorial only moves on when the continue button is used during the first-offer step.
        if (Singleton<User>.Instance.Tutorial_step == User.Tutorial_step_enum.FIRST_OFFER) 
        {
            scriptTutorialFountain.nextStep ();
        }

        scriptRunemalInformationCard.gameObject.SetActive (true);
        scriptRunemalInformationCard.setCard (userRunemalIdCapturedOfferFountain.ToString ());
    }
    #endregion

    #region Rewards methods

    /// <summary>
    /// Hides the gameObjectUserRewards and shows a gameObject with the runemal and the buttons in order to capture the runemal
    /// </summary>
    public void onClickButtonSeeRewards()
    {
        Singleton<ResourceManager>.Instance.setImage (textureBackgroundToCaptureRunemal, "capture/" + ((int)Singleton<End_quest>.Instance.Element).ToString () + ".bytes");
        Singleton<ResourceManager>.Instance.setRunemalImage (textureRunemalToCaptureRunemal, Singleton<End_quest>.Instance.Id_runemal, ResourceManager.RunemalImageType.LARGE);
        labelToCaptureRunemal.text = Singleton<LocaleManager>.Instance.getString ("to_capture").Replace ("[name]", Singleton<End_quest>.Instance.Name);

		// Both rune buttons show the probability and the rune count for their subtype: 1 for
		// regular and 2 for special.
		for (int i = 0; i < labelsRegularRune.Length; i++) 
		{
			labelsRegularRune [i].text = getTextLabelButtonRune (1);
		}

		for (int i = 0; i < labelsSpecialRune.Length; i++) 
		{
			labelsSpecialRune [i].text = getTextLabelButtonRune (2);
		}

        gameObjectUserRewards.SetActive (false);
        setActiveFirstGameObject (true);
        gameObjectButtonBack.SetActive (false);
    }

    private string getTextLabelButtonRune(int subtype)
    {
        String text = Singleton<LocaleManager>.Instance.getString ("runes_left");
        string probability = string.Empty;

        // A subtype other than 1 or 2 replaces the probability with an empty string.
        if (subtype == 1) 
        {
            probability = Singleton<End_quest>.Instance.Regular_rune_probability.ToString ();
        } 
        else if (subtype == 2) 
        {
            probability = Singleton<End_quest>.Instance.Special_rune_probability.ToString ();
        }

        text = text.Replace ("[probability]", probability);
        // Assumes a rune object exists for the subtype; Array.Find returns null when none matches.
        text = text.Replace ("[left]", Array.Find (Singleton<Runemals_objects>.Instance.Array_objects, x => x.Type_object == Runemals_object.enum_type_object.RUNE && x.Subtype == subtype).Quantity.ToString ());
        return text;
    }

    /// <summary>
    /// On the click event of the capture button
    /// </summary>
    /// <param name="subtype">Subtype of the rune to use</param>
    public void onClickButtonCapture(int subtype)
    {
        Runemals_object runeObject = Array.Find (Singleton<Runemals_objects>.Instance.Array_objects, x => x.Type_object == Runemals_object.enum_type_object.RUNE && x.Subtype == subtype);
        // With runes left the capture is tried at once; with none, a no-runes pop-up offers the
        // rune shop and cancel returns to the capture view.
        if (runeObject.Quantity > 0) 
        {
            typeToUse = Runemals_object.enum_type_object.RUNE;
            subtypeToUse = subtype;
            StartCoroutine (tryToCaptureAndShowResult ());
        } 
        else 
        {
            shopItem = null;
            typeObjectShopAux = Runemals_object.enum_type_object.RUNE;
            configurePopUpToConfirmShopCapture (subtype);
        }
    }

    /// <summary>
    /// Captures the runemal and if the user do it, his captured is showed and added into the database, if not, nothing happens
    /// </summary>
    /// <returns>IEnumerator</returns>
    private IEnumerator tryToCaptureAndShowResult()
    {
        //Tries to capture the runemal
        yield return StartCoroutine (Singleton<Server_api>.Instance.capture_runemal (subtypeToUse));

        //Pop up shop not visible
        gameObjectToCaptureRunemal.SetActive (false);

        //If the user has captured the runemal show the pop up with the runemal
        if (Singleton<Capture_runemal>.Instance.Captured) 
        {
            gameObjectButtonBack.SetActive (true);
            gameObjectConfirmedEvolution.SetActive (true);

            Runemal capturedRunemal = Singleton<Runemals>.Instance.Dictionary_runemals [Singleton<Capture_runemal>.Instance.User_runemal_id.ToString ()];
            Singleton<ResourceManager>.Instance.setImage (textureBackgroundConfirmendEvolution, "capture/" + ((int)capturedRunemal.Element).ToString () + ".bytes");
            Singleton<ResourceManager>.Instance.setRunemalImage (textureRunemalConfirmendEvolution, capturedRunemal.Runemal_id, ResourceManager.RunemalImageType.LARGE);

            StartCoroutine (playSFXCapture ());

            labelConfirmedEvolution.text = Singleton<LocaleManager>.Instance.getString ("captured").Replace ("[name]", capturedRunemal.Name);
            Singleton<ShareManager>.Instance.RunemalCapturedName = capturedRunemal.Name;

            StartCoroutine (capturaCapture ());
        } 
        else 
        {
            //If the user has not captured the runemal, the level to load depends on nameLevelToLoadOnClickButtonConfirmedAux
            if (nameLevelToLoadOnClickButtonConfirmedAux != "StoryMode") 
            {
                nameLevelToLoadOnClickButtonConfirmed = "Map";
            } 
            else 
            {
                nameLevelToLoadOnClickButtonConfirmed = "StoryMode";
            }

            //Set the information in the pop-up show and shows it
            configurePopUpConfirmedMissCapture ();
        }
    }

    private IEnumerator capturaCapture()
    {
        // Same timing as the other snapshots; the file written here is the capture result used for
        // sharing.
        yield return (new WaitForSeconds (1));
        yield return new WaitForEndOfFrame ();

        UIWidget tmp = textureRunemalConfirmendEvolution.GetComponent<UIWidget> ();
        Vector3 bottomLeft = UICamera.currentCamera.WorldToScreenPoint (tmp.worldCorners [0]);
        Vector3 topRight = UICamera.currentCamera.WorldToScreenPoint (tmp.worldCorners [2]);

        float x = bottomLeft.x;
        float y = bottomLeft.y;
        float w = topRight.x - x;
        float h = topRight.y - y; 

        Texture2D tex = new Texture2D ((int)w, (int)h);
        tex.ReadPixels (new Rect (x, y, w, h), 0, 0);
        tex.Apply ();

        byte[] bytes = tex.EncodeToPNG ();
        Destroy (tex);

        System.IO.File.WriteAllBytes (Constants.SCREENSHOT_CAPTURE_FILE, bytes);
    }

    /// <summary>
    /// On the click event of the continue button, the user's captured is hided and shows the information card of the user's captured
    /// </summary>
    public void onClickButtonContinueCapture()
    {
        gameObjectConfirmedEvolution.SetActive (false);

        scriptRunemalInformationCard.gameObject.SetActive (true);
        scriptRunemalInformationCard.setCard (Singleton<Capture_runemal>.Instance.User_runemal_id.ToString());
    }
    #endregion

    #region Shop methods
    /// <summary>
    /// Configures the game object popUpToConfirmation
    /// </summary>
    private void configurePopUpToConfirmShopCapture(int subtypeRune)
    {
        labelPopUpToConfirmShop.text = getTextLabelPopUpToConfirmShopCapture(subtypeRune);
        scriptOnClickButtonCancelShop.previousGameObject = gameObjectToCaptureRunemal;
        scriptOnClickButtonCancelShop.currentGameObject = gameObjectPopUpToConfirmShop;
        gameObjectPopUpToConfirmShop.SetActive (true);
    }

    /// <summary>
    /// Returns the text to be showed in the labelPopUpToConfirmShop
    /// </summary>
    /// <returns>The text to be showed in the labelPopUpToConfirmShop</returns>
    private string getTextLabelPopUpToConfirmShopCapture(int subtypeRune)
    {
        string text;

        text = Singleton<LocaleManager>.Instance.getString ("no_runes");
        string itemName = Singleton<LocaleManager>.Instance.getString (getIdTextShopItem (Runemals_object.enum_type_object.RUNE, subtypeRune)).ToLower();
        text = text.Replace ("[item]", itemName);
        return text;
    }

    /// <summary>
    /// On the click event of the button use in a specific runemal
    /// </summary>
    /// <param name="canUse">True if the user can use the potion</param>
    /// <param name="type">Type of the group of items to show</param>
    /// <param name="subtype">Subtype of the potion to use</param>
    /// <param name="userRunemalId">User runemal id to use the item</param>
    public void onClickButtonUseRunemalInformation(bool canUse, Runemals_object.enum_type_object type, int subtype, int userRunemalId)
    {
        //Store the typeToUse and the subtypeToUse
        if (canUse) 
        {
            typeToUse = type;
            subtypeToUse = subtype;
            this.userRunemalId = userRunemalId;
            StartCoroutine (useRunemalInformation ());
        } 
        else 
        {
            // Hides the information screen and records it as the first object, so
            // setActiveFirstGameObject later shows it and then switches to the information card.
            GameObject current = scriptRunemalInformationManager.gameObject;
            current.SetActive (false);
            firstGameObject = current;
            StartCoroutine (showGroupOfShopItem (type, firstGameObject));
        }
    }

    /// <summary>
    /// Uses the runemal potion on the runemal
    /// </summary>
    /// <returns>IEnumerator</returns>
    private IEnumerator useRunemalInformation()
    {
        yield return StartCoroutine (Singleton<Server_api>.Instance.use_runemal_potion ((int)typeToUse, subtypeToUse, userRunemalId));
        setScreenData (false);
        // The life refresh runs as a coroutine on the information manager, so it continues on that
        // object.
        scriptRunemalInformationManager.StartCoroutine (scriptRunemalInformationManager.refreshLife (typeToUse));

        //Refresh descriptionAbilityPowerUp in case is null
        if (scriptPopUpStartQuestManager != null) 
        {
            scriptPopUpStartQuestManager.configureGameObjectInside ();
        }
    }

    /// <summary>
    /// On the click event of the buy more button
    /// </summary>
    public void onClickButtonShowGroupOfShopItems(Runemals_object.enum_type_object type)
    {
        // Clearing the first object means there is nothing to hide before the shop opens; the next
        // setActiveFirstGameObject call restores the original from Awake.
        firstGameObject = null;
        StartCoroutine (showGroupOfShopItem (type, null));
    }
    #endregion

    #region Energy methods
    /// <summary>
    /// Configures the game object gameObjectPopUpToConfirmUseEnergy
    /// </summary>
    public void configurePopUpToConfirmUseEnergy()
    {
        labelPopUpToConfirmUseEnergy.text = Singleton<LocaleManager>.Instance.getString ("quest_not_energy");
        Runemals_object[] energyPotions = Array.FindAll(Singleton<Runemals_objects>.Instance.Array_objects, x => x.Type_object == Runemals_object.enum_type_object.ENERGY_POTION && x.Quantity > 0);

        // With no energy potions the same button turns into a buy button and canUse is false.
        if (energyPotions.Length > 0) 
        {
            scriptOnClickButtonUseEnergy.canUse = true;
            spriteBackgroundButtonToConfirmUseEnergy.spriteName = "resizable_button_blue";
            spriteForegroundButtonToConfirmUseEnergy.spriteName = "use_potion";

            // With two kinds of energy potion in stock, subtype 2 is always chosen; with one kind,
            // that one's subtype is used.
            if (energyPotions.Length == 2) 
            {
                subtypeToUseEnergy = 2;
            } 
            else 
            {
                subtypeToUseEnergy = energyPotions [0].Subtype;
            }
        } 
        else 
        {
            scriptOnClickButtonUseEnergy.canUse = false;
            spriteBackgroundButtonToConfirmUseEnergy.spriteName = "resizable_button_yellow";
            spriteForegroundButtonToConfirmUseEnergy.spriteName = "buy_button";
        }

        // Only the current object of the cancel handler is set here; its previous object is left
        // as it was.
        scriptOnClickButtonCancelUseEnergy.currentGameObject = gameObjectPopUpToConfirmUseEnergy;
        gameObjectPopUpToConfirmUseEnergy.SetActive (true);
    }

    /// <summary>
    /// On the click event of the use energy button
    /// </summary>
    public void onClickButtonUseEnergy()
    {
        StartCoroutine (useEnergy());
    }

    /// <summary>
    /// Uses an energy
    /// </summary>
    /// <returns>IEnumerator</returns>
    private IEnumerator useEnergy()
    {
        yield return StartCoroutine (Singleton<Server_api>.Instance.use_energy_potion (subtypeToUseEnergy));

        //Refresh descriptionAbilityPowerUp in case is null
        if (scriptPopUpStartQuestManager != null) 
        {
            scriptPopUpStartQuestManager.configureGameObjectInside ();
        }

        gameObjectPopUpToConfirmUseEnergy.SetActive(false);
        setScreenData (true);
    }
    #endregion
}
