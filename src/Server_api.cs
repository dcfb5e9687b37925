/*
 * Acts as the game's single gateway to the server and as its scene navigator. Each public request
 * coroutine builds a request with the stored credentials and shows the sending-data popup. It then
 * loops: wait for serverRetry, claim the one-request slot through waitToSendServer, delegate to
 * Server_api_real, and read lastResponse to finish, show the Retry prompt or, for some calls, show
 * the pirate popup. The flags serverCalling, serverCalled and serverRetry are shared by all these
 * loops, so activateGameObjectSendingDataToServer must run before each loop to reset them. Scene
 * changes go through cargaScena, which saves team edits and keeps a stack of earlier scenes that
 * the Escape handler in Update pops. Store purchases made through Soomla reach the server from
 * onMarketPurchase, and migrateBoughtProducts re-sends them while a local balance remains.
 */
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Soomla.Highway;
using Soomla.Store;
using Soomla;
using System;

public class Server_api : Singleton<Server_api> {
	/// <summary>
	/// While true, Update ignores the Escape key entirely.
	/// </summary>
	public bool disabledButtonBack = false;

	/// <summary>
	/// Selects which popup WaitAndActivateGameObjectSendingData.enable shows. SENDING_DATA and
	/// LOADING_COMBAT also make activateGameObjectSendingDataToServer reset serverCalled and
	/// serverRetry. PIRATE leaves both flags as they are.
	/// </summary>
	public enum PopUpSendingDataToServer : int {
		SENDING_DATA,
		PIRATE,
    LOADING_COMBAT 
  };

  /// <summary>
  /// Button scripts that Update presses for the Escape key. Update reads only the ones that match
  /// the loaded scene, so the others may stay null in that scene.
  /// </summary>
  public OnClickButtonCancel scriptOnClickButtonCancel;
  public OnClickButtonConfirmed scriptOnClickButtonConfirmed;
  public OnClickButtonBackInventoryAndShop scriptOnClickButtonBackInventoryAndShop;
  public OnClickButtonChange scriptOnClickButtonChangeRunemalInformationCard;
  public OnClickButtonChange scriptOnClickButtonChangePanelGridPortraitRunemals;
  public OnClickButtonBackEditTeam scriptOnClickButtonBackEditTeam;
  public OnClickButtonLoadLevel scriptOnClickButtonLoadLevel;
  /// <summary>
  /// In Combat, true makes Update ignore the Escape key.
  /// </summary>
  public bool clickedButtonQuit = false;
  public OnClickButtonPauseGame scriptOnClickButtonPauseGamePause;
  public OnClickButtonPauseGame scriptOnClickButtonPauseGameResume;
  public GameObject gameObjectParentScrollViewLegend;
  public OnClickButtonChange scriptOnClickButtonChangeScrollViewLegend;
  public GameObject gameObjectRunemalInformationCard;
  public StoryModeScreenManager scriptStoryModeScreenManager;
  public OnClickButtonSeeRewards scriptOnClickButtonSeeRewards;
  public OnClickButtonLoadLevel scriptOnClickButtonLoadLevelSkipCapture;
  public OnClickButtonLoadLevel scriptOnClickButtonLoadLevelCaptured;

  /// <summary>
  /// Back-navigation history. cargaScena pushes the scene being left, and Update pops the top entry
  /// to go back. On Map an empty stack makes Escape close a popup or minimize the app instead.
  /// </summary>
  public Stack<string> stackPreviousLevelsNames = new Stack<string> ();
  /// <summary>
  /// Open popups in stacking order. Escape closes only the last element, which is treated as the
  /// topmost.
  /// </summary>
  public List<ClosePopUp> listScriptsClosePopUp = new List<ClosePopUp> ();

  /// <summary>
  /// Snapshot of the team's User_runemal_id values, taken by setPreviousTeam(false). modifyTeam
  /// compares the current team against it on the next non-Combat scene change and then sets it to
  /// null.
  /// </summary>
  public int[] previousTeam;
  private string scenaActual;

	/// <summary>
	/// Shared credentials object. auth_data fills it on first use and hands this same instance to
	/// every request.
	/// </summary>
	private Request_auth auth_credentials = new Request_auth ();

  /// <summary>
  /// Result of the most recent server call. Every wrapper decides what to do by reading it right
  /// after its Server_api_real coroutine ends, and the store callbacks also overwrite it.
  /// </summary>
  public Response_status.response_status_type lastResponse;
  /// <summary>
  /// Detail for APPLICATION_ERROR results. loginAndGoScene checks its error code, and the pirate
  /// path receives that code.
  /// </summary>
  public Response_error lastResponseError;

  /// <summary>
  /// Set by a successful login and cleared when the pirate popup opens. OnApplicationPause uses it
  /// to choose between version checking and download timing.
  /// </summary>
  public bool logedIn = false;

	public string storeLink = "http://www.valririx.com";

  // /////////////////////////////////////////////////////////
  // /////////////////////////////////////////////////////////

  private bool serverCalling = false;
  /// <summary>
  /// serverCalling marks one request in flight and is taken by waitToSendServer. serverCalled ends
  /// a wrapper's loop once a result is final. activateGameObjectSendingDataToServer resets
  /// serverCalled to false, which is why that call must come before each loop; if it did not, a
  /// loop could be skipped because of a previous call's success.
  /// </summary>
  private bool serverCalled = false;

  /// <summary>
  /// References into the sending-data popup hierarchy. They are found by tag on first use and
  /// reused while those objects exist.
  /// </summary>
  private GameObject gameObjectSendingDataToServer;
  private WaitAndActivateGameObjectSendingData scriptWaitAndActivateGameObjectSendingData;
  private UILabel labelPopUpSendingData;
  private GameObject gameObjectSpriteRotates;
  private GameObject gameObjectRetry;
  private GameObject gameObjectPopUpPirate;

  /// <summary>
  /// Gate for the next attempt. Each loop waits until it is true and sets it to false before
  /// sending, so one retry press gives exactly one attempt. retry and cleanPirate set it back to
  /// true.
  /// </summary>
  public bool serverRetry = true;

  private Server_api()
  {
  }

  /// <summary>
  /// When true, the wrappers skip the Server_api_real call. Some of them yield once; others do
  /// nothing at all.
  /// </summary>
  private static bool use_dummy = false;

  private void Awake()
  {
    Debug.Log("Awake Server_api");
    init();
  }

  private void init()
  {
    use_dummy = !Singleton<ConfigManager>.Instance.getConfig("serverconfig").Equals("real");
    use_dummy = false;
  }

  /// <summary>
  /// Takes or clears the snapshot used by modifyTeam. With reset false it copies each member's
  /// User_runemal_id in team order, so a reorder of the same members also counts as a change later.
  /// </summary>
  public void setPreviousTeam(bool reset)
  {
    if (reset)
    {
      previousTeam = null;
    }else
    {
      previousTeam = new int[Singleton<User>.Instance.Team.Count];
      for (int i = 0; i < previousTeam.Length; i++)
      {
        previousTeam[i] = Singleton<User>.Instance.Team[i].User_runemal_id;
      }
    }
  }

  /// <summary>
  /// Maps the back key (Escape) to in-game navigation. Nothing happens while the sending-data popup
  /// is visible, so going back cannot leave a pending request. Checks run in a fixed priority:
  /// early tutorial outside Combat minimizes; Map with no history closes the top popup or
  /// minimizes; Combat closes overlays or toggles pause. After those, any open popup closes, then
  /// StoryMode and ExpScreen use their own exits, and otherwise the previous scene is popped.
  /// </summary>
  private void Update()
  {
    if (Input.GetKeyDown(KeyCode.Escape) && !disabledButtonBack)
    {
      if (gameObjectSendingDataToServer == null || !gameObjectSendingDataToServer.activeSelf)
      {
        // Tutorial_step is compared by enum order, so every step before FIRST_OFFER counts as
        // early tutorial, even on Map.
        if (Singleton<User>.Instance.Tutorial_step < User.Tutorial_step_enum.FIRST_OFFER && Application.loadedLevelName != "Combat")
        {
          minimize();
        }else if (Application.loadedLevelName == "Map" && stackPreviousLevelsNames.Count == 0)
        {
          if (listScriptsClosePopUp.Count > 0)
          {
            listScriptsClosePopUp[listScriptsClosePopUp.Count - 1].close();
          }else
          {
            minimize();
          }
        }else if (Application.loadedLevelName == "Combat")
        {
          if (!clickedButtonQuit)
          {
            // Overlays close first: the legend, then the information card. Only when neither is
            // open does Escape toggle pause, treating a timeScale of 0 as paused.
            if (gameObjectParentScrollViewLegend.activeSelf)
            {
              scriptOnClickButtonChangeScrollViewLegend.GetComponent<ButtonAnimation>().disabledAnimation = true;
              StartCoroutine(scriptOnClickButtonChangeScrollViewLegend.OnClick());
            }else if (gameObjectRunemalInformationCard.activeSelf)
            {
              scriptOnClickButtonChangeRunemalInformationCard.GetComponent<ButtonAnimation>().disabledAnimation = true;
              StartCoroutine(scriptOnClickButtonChangeRunemalInformationCard.OnClick());
            }else if (Time.timeScale == 0f)
            {
              scriptOnClickButtonPauseGameResume.OnClick();
            }else
            {
              scriptOnClickButtonPauseGamePause.OnClick();
            }
          }
        }else if (listScriptsClosePopUp.Count > 0)
        {
          listScriptsClosePopUp[listScriptsClosePopUp.Count - 1].close();
        }else if (Application.loadedLevelName == "StoryMode")
        {
          // Without a screen manager, the story step resets to -1 and the previous scene is popped
          // from the history. With a manager, the manager chooses the scene to load for the end of
          // the story.
          if (scriptStoryModeScreenManager == null)
          {
            StoryModeScreenManager.step = -1;
            Singleton<Server_api>.Instance.cargaScena(Singleton<Server_api>.Instance.stackPreviousLevelsNames.Pop(), false);
          }else
          {
            scriptStoryModeScreenManager.loadLevel(scriptStoryModeScreenManager.getNameSceneToLoadEndOfStory());
          }
        }else if (Application.loadedLevelName == "ExpScreen")
        {
          // ExpScreen priority: the see-rewards button if it exists, else skip-capture when its
          // parent is active, else the captured button.
          if (scriptOnClickButtonSeeRewards != null)
          {
            scriptOnClickButtonSeeRewards.GetComponent<ButtonAnimation>().disabledAnimation = true;
            StartCoroutine(scriptOnClickButtonSeeRewards.OnClick());
          }else if (scriptOnClickButtonLoadLevelSkipCapture.transform.parent.gameObject.activeSelf)
          {
            scriptOnClickButtonLoadLevelSkipCapture.GetComponent<ButtonAnimation>().disabledAnimation = true;
            StartCoroutine(scriptOnClickButtonLoadLevelSkipCapture.OnClick());
          }else
          {
            scriptOnClickButtonLoadLevelCaptured.GetComponent<ButtonAnimation>().disabledAnimation = true;
            StartCoroutine(scriptOnClickButtonLoadLevelCaptured.OnClick());
          }
        }else if (stackPreviousLevelsNames.Count > 0)
        {
          Singleton<Server_api>.Instance.cargaScena(Singleton<Server_api>.Instance.stackPreviousLevelsNames.Pop(), false);
        }
      }
    }
  }

  /// <summary>
  /// Sends the app to the background through the current activity's moveTaskToBack instead of
  /// quitting it.
  /// </summary>
  private void minimize()
  {
    AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
    activity.Call<bool>("moveTaskToBack", true);
  }

  /// <summary>
  /// Restores serverCalled to false and serverRetry to true, the same state
  /// activateGameObjectSendingDataToServer sets before a loop.
  /// </summary>
  public void cleanPirate()
  {
    serverCalled = false;
    serverRetry = true;
  }

  /// <summary>
  /// True while the Retry prompt is shown. check_version returns at once while it is set, and retry
  /// clears it.
  /// </summary>
  private bool retryActivado = false;

  public string assetVersion = "";
  public string dataServerPath = "";
  /// <summary>
  /// check_version reads these flags after a successful call. Either one sends the player to the
  /// Downloader scene.
  /// </summary>
  public bool mustUpdateClient = false;
  public bool mustUpdateAssets = false;

  /// <summary>
  /// Entry point for scene changes. It starts the coroutine that updates the history, saves team
  /// edits and then loads the scene. Passing pushInStack true records the current scene so Escape
  /// can return to it.
  /// </summary>
  public void cargaScena(string scena, bool pushInStack = false)
  {
    StartCoroutine(coroutineCargaScena(scena, pushInStack));
  }

  private IEnumerator coroutineCargaScena(string scena, bool pushInStack)
  {
    Debug.Log("Intento cargar escena: " + scena);
    // From Quests, StoryMode or StartScreen nothing is pushed. Instead, going to the scene on top
    // of the stack pops it, which counts as a return. Example: with stack [Map] while on Quests,
    // cargaScena("Map", true) pops Map and leaves the stack empty, so Escape on Map then
    // minimizes.
    if (pushInStack)
    {
      if (Application.loadedLevelName != "Quests" && Application.loadedLevelName != "StoryMode" && Application.loadedLevelName != "StartScreen")
      {
        stackPreviousLevelsNames.Push(Application.loadedLevelName);
      }else if (stackPreviousLevelsNames.Count > 0 && stackPreviousLevelsNames.Peek() == scena)
      {
        stackPreviousLevelsNames.Pop();
      }
    }else if (Application.loadedLevelName == "Combat" || Application.loadedLevelName == "ExpScreen" || Application.loadedLevelName == "StoryMode")
    {
      if (stackPreviousLevelsNames.Count > 0 && stackPreviousLevelsNames.Peek() == scena)
      {
        stackPreviousLevelsNames.Pop();
      }
    }

    // Runs before any load, so a changed team is sent while this scene still exists. With no
    // snapshot it returns at once.
    yield return StartCoroutine(modifyTeam(scena));

    if (Application.loadedLevelName == "ExpScreen" && Singleton<End_quest>.Instance.Sa)
    {
      Singleton<ValriRixManager>.Instance.showAd();
    }

    // Destination names are compared in lower case, while the current-scene checks above are
    // exact. Combat loads asynchronously, and Shop first fetches its config. Downloader is refused
    // while in Downloader, Combat or ExpScreen. Every other scene except StartScreen and MainMenu2
    // clears cached textures before loading.
    string scenalower = scena.ToLower();
    if (scenalower.Equals("startscreen"))
    {
      Application.LoadLevel(scena);
    }else if (scenalower.Equals("combat"))
    {
      StartCoroutine(cargaAsync(scena));
    }else if (scenalower.Equals("mainmenu2"))
    {
      Application.LoadLevel(scena);
    }else if (scenalower.Equals("shop"))
    {
      StartCoroutine(cargaShop());
    }else if (scenalower.Equals("downloader"))
    {
      if (Application.loadedLevelName != "Downloader" && Application.loadedLevelName != "Combat" && Application.loadedLevelName != "ExpScreen")
      {
        Application.LoadLevel(scena);
      }else
      {
        Debug.Log("Hay que actualizar el cliente, pero no lo hacemos porque estamos en Combat o ExpScreen o DownloaderScreen");
      }
    }else
    {
      Singleton<ResourceManager>.Instance.clearCacheTextures();
      Application.LoadLevel(scena);
    }
  }

  /// <summary>
  /// Sends set_team only when the team differs from the snapshot. Going to Combat skips the check
  /// and keeps the snapshot, so the comparison happens on the first non-Combat change afterwards.
  /// Example: snapshot [4,7,9] and team [4,9,7] differ at index 1, so set_team([4,9,7]) is sent.
  /// </summary>
  private IEnumerator modifyTeam(string scena)
  {
    if (previousTeam != null && scena != "Combat")
    {
      int[] team = new int[Singleton<User>.Instance.Team.Count];
      // A length difference marks a change at once. The guard below then stops reading
      // previousTeam, so a longer team cannot index past the end of the snapshot.
      bool isModifiedTeam = previousTeam.Length != team.Length;
      for (int i = 0; i < team.Length; i++)
      {
        team[i] = Singleton<User>.Instance.Team[i].User_runemal_id;
        if (!isModifiedTeam)
        {
          isModifiedTeam = previousTeam[i] != team[i];
        }
      }
      if (isModifiedTeam)
      {
        yield return StartCoroutine(Singleton<Server_api>.Instance.set_team(team));
      }
      // Cleared whether or not anything was sent, so each snapshot is compared only once.
      previousTeam = null;
    }
  }

  /// <summary>
  /// cargaScena does not yield on this coroutine, so the scene change coroutine ends before the
  /// asynchronous load finishes.
  /// </summary>
  private IEnumerator cargaAsync(string scena)
  {
    yield return Application.LoadLevelAsync(scena);
  }

  /// <summary>
  /// Seconds of download time accumulated before timeDownloadReference. The running total is
  /// timeDownload plus the seconds elapsed since the reference.
  /// </summary>
  private int timeDownload;
  private DateTime timeDownloadReference;

  /// <summary>
  /// On pause, if not logged in and a download has begun but not ended, stores the running total in
  /// PlayerPrefs. On resume it reloads that total and moves the reference to now, so time spent in
  /// the background is not counted. Example: timeDownload 40 with the reference 100 s ago; pause
  /// stores 140. Resume sets timeDownload to 140 and the reference to now. endDownload 20 s later
  /// reports 160.
  /// </summary>
  public void OnApplicationPause(bool pause)
  {
    Debug.Log("APP PAUSE STATE = " + pause);
    if (pause)
    {
      if (!logedIn && (PlayerPrefs.HasKey("beginDownload") && !PlayerPrefs.HasKey("endDownload")))
      {
        TimeSpan timePlayed = DateTime.UtcNow - timeDownloadReference;
        int timeDownloadKade = timeDownload + (int)timePlayed.TotalSeconds;
        PlayerPrefs.SetInt("timeDownload", timeDownloadKade);
      }
    }else
    {
      Singleton<AudioManager>.Instance.pause(null);

      // When logged in, resuming checks the client version and re-sends store purchases, unless a
      // store purchase is still waiting for its outcome.
      if (logedIn)
      {
        StartCoroutine(check_version());
        if (!soomlaWorking)
        {
          StartCoroutine(migrateBoughtProducts());
        }
      }else
      {
        if (PlayerPrefs.HasKey("beginDownload") && !PlayerPrefs.HasKey("endDownload"))
        {
          //seguimos con el mismo
          timeDownloadReference = DateTime.UtcNow;
          timeDownload = PlayerPrefs.GetInt("timeDownload");
        }
      }

    }

  }

  /// <summary>
  /// Starts or resumes download timing. A download that has begun but not ended resumes from its
  /// stored seconds. A first call sets the flags, zeroes the count and sends an analytics event.
  /// After endDownload, nothing changes.
  /// </summary>
  public void beginDownload()
  {
    if (PlayerPrefs.HasKey("beginDownload") && !PlayerPrefs.HasKey("endDownload"))
    {
      //seguimos con el mismo
      timeDownload = PlayerPrefs.GetInt("timeDownload");
      timeDownloadReference = DateTime.UtcNow;
    }else if (!PlayerPrefs.HasKey("beginDownload"))
    {
      //empezamos
      PlayerPrefs.SetInt("beginDownload", 1);
      PlayerPrefs.SetInt("timeDownload", 0);
      Singleton<AnalyticManager>.Instance.DesignEvent("beginDownload");
      timeDownloadReference = DateTime.UtcNow;
      timeDownload = 0;
    }
  }

  /// <summary>
  /// Reports the total only once, guarded by the endDownload key. The total is the stored seconds
  /// plus the whole seconds since the reference; fractions are dropped by the int cast.
  /// </summary>
  public void endDownload()
  {
    if (!PlayerPrefs.HasKey("endDownload"))
    {
      PlayerPrefs.SetInt("endDownload", 1);
      TimeSpan timePlayed = DateTime.UtcNow - timeDownloadReference;
      int timeDownloadKade = timeDownload + (int)timePlayed.TotalSeconds;
      Singleton<AnalyticManager>.Instance.DesignEvent("endDownload", timeDownloadKade);
    }
  }

  /// <summary>
  /// Logs in and does nothing when logedIn is already true. The loop ends on OK, or on a
  /// missing-user error, in which case the stored uuid is blanked and the given scene is loaded.
  /// Any other failure shows Retry and waits. After OK, no scene is loaded here.
  /// </summary>
  public IEnumerator loginAndGoScene(string scena)
  {
    if (!logedIn) {
      activateGameObjectSendingDataToServer(false, PopUpSendingDataToServer.SENDING_DATA);
      // Retry loop shared, with variations, by every wrapper. It waits for serverRetry, clears it,
      // claims the request slot and makes the call. It then releases the slot on every path so
      // other waiting coroutines can continue.
      while(!serverCalled)
      {
        while(!serverRetry)
        {
          yield return new WaitForEndOfFrame();
        }      
        serverRetry = false; 

        yield return StartCoroutine(waitToSendServer());
        yield return StartCoroutine(loginServer());
        if (lastResponse == Response_status.response_status_type.OK)
        {
          logedIn = true;
          serverCalling = false;
          serverCalled = true;
        }else
        {
          if (lastResponse == Response_status.response_status_type.APPLICATION_ERROR && lastResponseError.error == Response_error.response_error_type.USER_NOT_EXIST)
          {
            Debug.LogError("El Usuario ya no existe en la BD, forzamos reinicio del juego");
            SecurePlayerPrefs.SetString("AuthDataUuid", string.Empty, "password");
            serverCalling = false;
            serverCalled = true;
            cargaScena(scena, false);
          }else
          {
            Debug.Log(lastResponse);
            serverCalling = false;
            activateGameObjectRetry();
          }
        }
      }
      // The popup is hidden only after the loop, because during retries it has to stay up to hold
      // the Retry prompt.
      gameObjectSendingDataToServer.SetActive(false);
    }
	}

  /// <summary>
  /// Works as a lock for the single request slot. The check and the set of serverCalling happen
  /// without a yield between them, and coroutines all run on Unity's main thread, so two waiting
  /// coroutines cannot both take the slot. Every caller must set serverCalling back to false, or
  /// all later requests wait forever.
  /// </summary>
  private IEnumerator waitToSendServer()
  {    
    while (serverCalling)
    {
      yield return new WaitForEndOfFrame();
    }  
    serverCalling = true;    
  }

	/// <summary>
	/// Forwards to Server_api_real, and the caller then reads lastResponse. In dummy mode nothing
	/// is sent, and lastResponse keeps whatever value it already had.
	/// </summary>
	private IEnumerator login (Request_login request_login)
  {
		Debug.Log ("Login user");
		if (use_dummy) {
			// No es necessario nada, es sólo imaginario
		} else {

			yield return StartCoroutine(Singleton<Server_api_real>.Instance.login(request_login));
		}
	}

  private IEnumerator loginServer()
  {
    Request_login request = new Request_login();
    request.Auth = auth_data();
    yield return StartCoroutine(login(request));
  }

	/**
	 * Obtains the list of quests of the zone and moves to the Quests level,
	 * or to the StoryMode level when there is a story quest or none at all.
	 */
	public IEnumerator getQuestsAndGoScene (int zone)
  {
    string scena = "Quests";
		activateGameObjectSendingDataToServer(false, PopUpSendingDataToServer.SENDING_DATA);
    // Only OK ends this loop, so the scene load below always follows a successful quest list.
    while(!serverCalled)
    {
      while(!serverRetry)
      {
        yield return new WaitForEndOfFrame();
      }      
      serverRetry = false; 

      yield return StartCoroutine(waitToSendServer());
      yield return StartCoroutine(getListOfQuest(zone));
      if (lastResponse == Response_status.response_status_type.OK)
      {
        serverCalling = false;
        serverCalled = true;
        if (Array.Exists(Singleton<Quests>.Instance.Array_quests, delegate(Quest x) {return x.isQuestOfStory();}) || Singleton<Quests>.Instance.Array_quests.Length == 0)// si hay alguna quest de história o ninguna
        {
          scena = "StoryMode";
        }
      }else
      {
        serverCalling = false;
        activateGameObjectRetry();
      }
    }
    gameObjectSendingDataToServer.SetActive(false);
    // Pushes the current scene directly rather than through cargaScena. This skips the history
    // rules and the team check in coroutineCargaScena.
    stackPreviousLevelsNames.Push(Application.loadedLevelName);
    Application.LoadLevel (scena);
	}

  private IEnumerator getListOfQuest(int zone)
  {
    Request_list_quests request = new Request_list_quests();
    request.Auth = auth_data();
    request.Zone = zone;
    yield return StartCoroutine(listQuests(request));
  }

	private IEnumerator listQuests (Request_list_quests request)
  {
    Debug.Log ("Lists Quests");
    if (use_dummy) {
      // Not necessary, we already have the data.
    } else {
      yield return StartCoroutine(Singleton<Server_api_real>.Instance.listQuests(request));
    }
  }

  /// <summary>
  /// Starts a quest under the LOADING_COMBAT popup. The team is attached, in current order, only
  /// when setTeam is true. APPLICATION_ERROR ends the loop just like OK and then opens the pirate
  /// popup. On OK this method does not hide the popup.
  /// </summary>
  public IEnumerator start_quest (int id, int zone, bool setTeam) 
  {
    if (use_dummy) {//no server
      yield return null;
    } else {
      Request_start_quest request = new Request_start_quest ();
      request.Auth = auth_data();
      request.Idquest = id;
      request.Zone = zone;
      if(setTeam)
      {
        int[] team = new int[Singleton<User>.Instance.Team.Count];
        for (int i = 0; i < team.Length; i++)
        {
          team[i] = Singleton<User>.Instance.Team[i].User_runemal_id;
        }
        request.Team = team;
      }
      activateGameObjectSendingDataToServer(false, PopUpSendingDataToServer.LOADING_COMBAT);
      while(!serverCalled)
      {
        while(!serverRetry)
        {
          yield return new WaitForEndOfFrame();
        }      
        serverRetry = false; 

        yield return StartCoroutine(waitToSendServer());
        yield return StartCoroutine(Singleton<Server_api_real>.Instance.start_quest(request));
        if (lastResponse == Response_status.response_status_type.OK)
        {
          serverCalling = false;
          serverCalled = true;
        }else
        {
          if (lastResponse == Response_status.response_status_type.APPLICATION_ERROR)
          {
            serverCalling = false;
            serverCalled = true;
          }else
          {
            serverCalling = false;
            activateGameObjectRetry();
          }
        }
      }
      if (lastResponse == Response_status.response_status_type.OK)
      {
          //all done
      }
      else if (lastResponse == Response_status.response_status_type.APPLICATION_ERROR)
      {
          yield return StartCoroutine(activateGameObjectPirate((int)lastResponseError.error));
      }
    }
  }

  /// <summary>
  /// Writes the credentials into the caller's own request object, then retries until OK. Because
  /// there is no error exit, only a successful turn ends the loop.
  /// </summary>
  public IEnumerator play_turn(Request_play_turn play_turn)
  {
		Debug.Log ("Play Turn");
		if (use_dummy) {//there is no server
			Debug.Log ("Play Turn dummy no funciona");
			yield return null;
		} else {
      play_turn.Auth = auth_data();
      activateGameObjectSendingDataToServer(false, PopUpSendingDataToServer.SENDING_DATA);
      while(!serverCalled)
      {
        while(!serverRetry)
        {
          yield return new WaitForEndOfFrame();
        }      
        serverRetry = false; 

        yield return StartCoroutine(waitToSendServer());
			  yield return StartCoroutine(Singleton<Server_api_real>.Instance.play_turn(play_turn));
        if (lastResponse == Response_status.response_status_type.OK)
        {
          serverCalling = false;
          serverCalled = true;
        }else
        {
          serverCalling = false;
          activateGameObjectRetry();
        }
      }
    gameObjectSendingDataToServer.SetActive(false);
		}
	}

  /**
	 * Wrapper method for next_combat request for the server object.
	 */
	public IEnumerator next_combat()
  {
		Debug.Log ("Next Combat");
		if (use_dummy) {//there is no server
			Debug.Log ("Next Combat dummy no funciona");
			yield return null;
		} else {
      Request_next_combat request = new Request_next_combat();
      request.Auth = auth_data();
      activateGameObjectSendingDataToServer(false, PopUpSendingDataToServer.SENDING_DATA);
      while(!serverCalled)
      {
        while(!serverRetry)
        {
          yield return new WaitForEndOfFrame();
        }      
        serverRetry = false; 

        yield return StartCoroutine(waitToSendServer());
			  yield return StartCoroutine(Singleton<Server_api_real>.Instance.next_combat(request));
        // On OK the popup is hidden and the current scene is loaded again from the start.
        if (lastResponse == Response_status.response_status_type.OK)
        {
          serverCalling = false;
          serverCalled = true;
          gameObjectSendingDataToServer.SetActive(false);
          Application.LoadLevel(Application.loadedLevelName);
        }else
        {
          serverCalling = false;
          activateGameObjectRetry();
        }
      }
		}
	}

	/**
	 * Wrapper method for end_quest request for the server object.
	 */
	public IEnumerator end_quest () 
  {
		Debug.Log ("End Quest");
		if (use_dummy) {//there is no server
			Debug.Log ("End Quest dummy no funciona");
			yield return null;
		} else {
      Request_end_quest request = new Request_end_quest();
      request.Auth = auth_data();
      activateGameObjectSendingDataToServer(false, PopUpSendingDataToServer.SENDING_DATA);
      while(!serverCalled)
      {
        while(!serverRetry)
        {
          yield return new WaitForEndOfFrame();
        }      
        serverRetry = false; 

        yield return StartCoroutine(waitToSendServer());
			  yield return StartCoroutine(Singleton<Server_api_real>.Instance.end_quest (request));
        if (lastResponse == Response_status.response_status_type.OK)
        {
          serverCalling = false;
          serverCalled = true;
        }else
        {
          serverCalling = false;
          activateGameObjectRetry();
        }
      }
      gameObjectSendingDataToServer.SetActive(false);
		}
	}
  
  /// <summary>
  /// Replaces the cached credentials and persists uuid and pass through SecurePlayerPrefs, so
  /// auth_data can rebuild them in a later session.
  /// </summary>
  public void setAuth(Auth_data auth)
  {
    auth_credentials.Auth_data = auth;
    SecurePlayerPrefs.SetString("AuthDataUuid", auth.uuid, "password");
    SecurePlayerPrefs.SetString("AuthDataPass", auth.pass, "password");
  }

  /// <summary>
  /// Returns the single shared Request_auth. It reads uuid and pass from SecurePlayerPrefs only
  /// while nothing is cached; later calls return the cached values even if the stored ones change.
  /// </summary>
  public Request_auth auth_data()
  {
    if (auth_credentials.Auth_data == null)
    {
      auth_credentials.Auth_data = new Auth_data();
      auth_credentials.Auth_data.uuid = SecurePlayerPrefs.GetString("AuthDataUuid", "password");
      auth_credentials.Auth_data.pass = SecurePlayerPrefs.GetString("AuthDataPass", "password");
    }
    return auth_credentials;
  }

	/// <summary>
	/// Sends the team ids in order; modifyTeam calls this during scene changes. Only OK ends the
	/// loop.
	/// </summary>
	public IEnumerator set_team(int[] team)
  {
		Debug.Log ("set_team");
    
		if (use_dummy) { //there is no server
			Debug.Log ("set_team dummy no funciona");
			yield return null;
		} else {
      Request_save_team request = new Request_save_team();
      request.Auth = auth_data();
      request.Team = team;
      activateGameObjectSendingDataToServer(false, PopUpSendingDataToServer.SENDING_DATA);
      while(!serverCalled)
      {
        while(!serverRetry)
        {
          yield return new WaitForEndOfFrame();
        }      
        serverRetry = false; 

        yield return StartCoroutine(waitToSendServer());
			  yield return StartCoroutine(Singleton<Server_api_real>.Instance.set_team(request));
        if (lastResponse == Response_status.response_status_type.OK)
        {
          serverCalling = false;
          serverCalled = true;
        }else
        {
          serverCalling = false;
          activateGameObjectRetry();
        }
      }
      gameObjectSendingDataToServer.SetActive(false);
		}
	}
 
  /// <summary>
  /// Registers a new player with a nick and device details. customstore is sent only when its
  /// config value is non-empty. After OK it hides the popup and loads StartScreen. The request
  /// object is created before the dummy check, but in dummy mode nothing else happens.
  /// </summary>
  public IEnumerator create_user(string nick)
  {
    Debug.Log ("Create user");
    Request_create_user request = new Request_create_user();
		if (use_dummy) {
			// No es necesario nada, sólo es imaginario
		} else {
      request.Nick = nick;
			request.Device = new Device_data ();
			request.Device.uuid = SystemInfo.deviceUniqueIdentifier;
			request.Device.system = SystemInfo.deviceModel + "_" + SystemInfo.operatingSystem;
      request.Device.platform = Singleton<ResourceManager>.Instance.getPlatformString();     
      string customstore = Singleton<ConfigManager>.Instance.getConfig("customstore");
			if (customstore.Length > 0) {
				request.Device.customstore = customstore;
			}
			activateGameObjectSendingDataToServer(false, PopUpSendingDataToServer.SENDING_DATA);
      while(!serverCalled)
      {
        while(!serverRetry)
        {
          yield return new WaitForEndOfFrame();
        }      
        serverRetry = false; 

        yield return StartCoroutine(waitToSendServer());
			  yield return StartCoroutine(Singleton<Server_api_real>.Instance.create_user(request));
        if (lastResponse == Response_status.response_status_type.OK)
        {
          serverCalling = false;
          serverCalled = true;
        }else
        {
          serverCalling = false;
          activateGameObjectRetry();
        }
      }
      gameObjectSendingDataToServer.SetActive(false);
      cargaScena("StartScreen", false);
		}
	}

  /// <summary>
  /// soomlaWorking is true while a store purchase waits for its outcome. buyProduct spins on it,
  /// and OnApplicationPause skips migration while it is set. soomlaInitialized limits the event
  /// subscriptions in init_soomla to one pass.
  /// </summary>
  private bool soomlaWorking = false;
  private bool soomlaInitialized = false;
  /// <summary>
  /// Initializes Soomla and registers the handlers on the first call only; repeating += would make
  /// each handler run once per subscription. Migration of unsent purchases still runs on every
  /// call.
  /// </summary>
  public void init_soomla()
  {
    if (!soomlaInitialized){
      soomlaInitialized = true;
      
      //inicializo soomla y los eventos      
      Debug.Log("Iniciando Soomla");
      SoomlaHighway.Initialize();
      SoomlaStore.Initialize(new Runemal_store_assets());

      StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
      StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
      StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
      StoreEvents.OnMarketPurchase += onMarketPurchase;
      StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
      StoreEvents.OnMarketRefund += onMarketRefund;
      StoreEvents.OnMarketItemsRefreshStarted += onMarketItemsRefreshStarted;
      StoreEvents.OnMarketItemsRefreshFinished += onMarketItemsRefreshFinished;
      StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;
      StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
      StoreEvents.OnItemPurchaseStarted += onItemPurchaseStarted;
      StoreEvents.OnItemPurchased += onItemPurchased;
      StoreEvents.OnGoodEquipped += onGoodEquipped;
      StoreEvents.OnGoodUnEquipped += onGoodUnequipped;
      StoreEvents.OnGoodUpgrade += onGoodUpgrade;
      StoreEvents.OnBillingSupported += onBillingSupported;
      StoreEvents.OnBillingNotSupported += onBillingNotSupported;
      StoreEvents.OnUnexpectedErrorInStore += onUnexpectedErrorInStore;    
    }

    //migramos las compras pendientes que no se enviaron al server
    StartCoroutine(migrateBoughtProducts()); 
  }

  /// <summary>
  /// Only these six ids are bought through the platform store. buyProduct sends any other id
  /// straight to the server.
  /// </summary>
  private bool marketProduct(string productId)
  {
    return (productId == "crystalsb1" || productId == "crystalsb2" || productId == "crystalsb3" || productId == "crystalsb4" || productId == "crystalsb5" || productId == "crystalsb6");
  }

  /// <summary>
  /// For store ids, starts the Soomla purchase and waits until soomlaWorking is cleared. That
  /// happens on a cancel, on an unexpected store error, or after the first server attempt of
  /// buy_product_server started from onMarketPurchase. Other ids go to the server directly.
  /// </summary>
  public IEnumerator buyProduct(string productId)
  {
    Debug.Log("buyProduct");
    if (use_dummy) {//there is no server
    } else {
      if (marketProduct(productId)){
        soomlaWorking = true;
        StoreInventory.BuyItem(productId);
        while (soomlaWorking)
        {
          yield return new WaitForEndOfFrame();
        }
      }else
      {
        yield return StartCoroutine(buy_product_server(productId));
      }
    }
  }

  /// <summary>
  /// Delivers a purchase to the server. One TransactionID is created per call and reused by every
  /// retry inside the loop. Each new call, such as one from migrateBoughtProducts, gets a fresh id.
  /// </summary>
  private IEnumerator buy_product_server(string productId) {
    Debug.Log("buy_product");
    if (use_dummy) {
      // no tenemos server
    } else {
      Request_buy_product request = new Request_buy_product();
      request.Auth = auth_data();
      request.Product = productId;
      request.TransactionID = Guid.NewGuid().ToString();
      activateGameObjectSendingDataToServer(false, PopUpSendingDataToServer.SENDING_DATA);
      while(!serverCalled)
      {
        while(!serverRetry)
        {
          yield return new WaitForEndOfFrame();
        }      
        serverRetry = false; 

        yield return StartCoroutine(waitToSendServer());
        yield return StartCoroutine(Singleton<Server_api_real>.Instance.buy_product(request));
        // Releases a waiting buyProduct after the first attempt, whether that attempt succeeded or
        // failed.
        if (soomlaWorking){
          //debemos liberar el flag de Soomla. Esto ocurre cuando falla la comunicación con el servidor
          Debug.Log("Libero Soomla");
          soomlaWorking = false;
        }
        if (lastResponse == Response_status.response_status_type.OK)
        {
          serverCalling = false;
          serverCalled = true;
          gameObjectSendingDataToServer.SetActive(false);

          //Quitamos el producto comprado en la tienda para que no salga luego.
          if (marketProduct(productId)){
            Debug.Log("Descuento el número de productId");
            StoreInfo.GetItemByItemId(productId).Take(1);
          }
        }else if (lastResponse == Response_status.response_status_type.APPLICATION_ERROR)
        {
          serverCalling = false;
          serverCalled = true;
          yield return StartCoroutine(activateGameObjectPirate((int)lastResponseError.error));
        }else
        {
          serverCalling = false;
          activateGameObjectRetry();
        }
      }
		}
  }

  private void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded) {
      Debug.Log ("onCurrencyBalanceChanged");
  }

  private void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded) {
    Debug.Log ("onGoodBalanceChanged");
  }

  private void onMarketPurchaseStarted(PurchasableVirtualItem pvi) {
    Debug.Log ("onMarketPurchaseStarted");
  }

  //Evento que se genera cundo se completó la compra en google/itunes.
  //Aquí actualizaremos el servidor y solo después añadiremos el producto al inventario.
  private void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra) {
    Debug.Log ("onMarketPurchase");
    
    //Mandamos el evento a Analytics:
    MarketItem m = ((PurchaseWithMarket)pvi.PurchaseType).MarketItem;
    Debug.Log("title:   " + m.MarketTitle + "  - Desc:   " + m.MarketDescription + "  - Price   " + m.MarketPriceMicros);

    string currencytAnalytic = (m.MarketCurrencyCode != string.Empty) ? m.MarketCurrencyCode : "USD";
    // The price sent to analytics is MarketPriceMicros divided by 1000 when that is positive, else
    // Price times 100, truncated to int. The currency falls back to USD when the market reports
    // none. Delivery to the server then starts without being awaited.
    int priceCents = (m.MarketPriceMicros > 0) ? (int)(m.MarketPriceMicros/1000) : (int)(m.Price * 100);
    
    Singleton<AnalyticManager>.Instance.BusinesEvent(("makePurchase:" + pvi.ItemId), currencytAnalytic, priceCents);
    
    //Llamamos a la función que gestiona la comunicación con el servidor.
    StartCoroutine(buy_product_server(pvi.ItemId));
  }

  /// <summary>
  /// Clears soomlaWorking so buyProduct returns, and leaves CANCELLED_BY_USER in lastResponse for
  /// its caller to read.
  /// </summary>
  private void onMarketPurchaseCancelled(PurchasableVirtualItem pvi) {
    Debug.Log ("onMarketPurchaseCancelled");
    Singleton<AnalyticManager>.Instance.DesignEvent ("cancelPurchase:" + pvi.ItemId);
    soomlaWorking = false;
    lastResponse = Response_status.response_status_type.CANCELLED_BY_USER;
  }

  private void onMarketRefund(PurchasableVirtualItem pvi) {
    Debug.Log ("onMarketRefund");
  }

  public void onMarketItemsRefreshStarted() {
    Debug.Log ("onMarketItemsRefreshStarted");
  }

  public void onMarketItemsRefreshFinished(List<MarketItem> items) {
    Debug.Log ("onMarketItemsRefreshFinished");
  }

  public void onRestoreTransactionsStarted() {
    Debug.Log ("onRestoreTransactionsStarted");
  }

  public void onRestoreTransactionsFinished(bool success) {
    Debug.Log ("onRestoreTransactionsFinished");
    
  }

  public void onItemPurchaseStarted(PurchasableVirtualItem pvi) {
    Debug.Log ("onItemPurchaseStarted");
  }

  public void onItemPurchased(PurchasableVirtualItem pvi, string payload) {
    Debug.Log ("onItemPurchased");
  }

  public void onGoodEquipped(EquippableVG good) {
    Debug.Log ("onGoodEquipped");
  }

  public void onGoodUnequipped(EquippableVG good) {
    Debug.Log ("onGoodUnequipped");
  }

  public void onGoodUpgrade(VirtualGood good, UpgradeVG currentUpgrade) {
    Debug.Log ("onGoodUpgrade");
  }

  public void onBillingSupported() {
    Debug.Log ("onBillingSupported");
  }

  public void onBillingNotSupported() {
    Debug.Log ("onBillingNotSupported");
  }

  /// <summary>
  /// Releases a waiting buyProduct and sets lastResponse to OK.
  /// </summary>
  public void onUnexpectedErrorInStore(string message) {
    Debug.Log ("onUnexpectedErrorInStore");
    soomlaWorking = false;
    lastResponse = Response_status.response_status_type.OK;
  }

  /// <summary>
  /// Fetches the shop settings. Only OK ends the loop.
  /// </summary>
  public IEnumerator shop_config()
  {
    Debug.Log("shop_config");
    if (use_dummy) {

    } else {
      Request_shop_config request = new Request_shop_config();
      request.Auth = auth_data();      
      activateGameObjectSendingDataToServer(false, PopUpSendingDataToServer.SENDING_DATA);
      while(!serverCalled)
      {
        while(!serverRetry)
        {
          yield return new WaitForEndOfFrame();
        }      
        serverRetry = false; 

        yield return StartCoroutine(waitToSendServer());
        yield return StartCoroutine(Singleton<Server_api_real>.Instance.shop_config(request));
        if (lastResponse == Response_status.response_status_type.OK)
        {
          serverCalling = false;
          serverCalled = true;
        }else
        {
          serverCalling = false;
          activateGameObjectRetry();
        }
      }
      gameObjectSendingDataToServer.SetActive(false);
    }
  }

  /// <summary>
  /// Loads Shop only when the config call ended with OK; otherwise it logs the response and stays
  /// in the current scene.
  /// </summary>
  public IEnumerator cargaShop()
  {
    yield return StartCoroutine(shop_config());
    if (lastResponse == Response_status.response_status_type.OK )
      Application.LoadLevel("Shop");
    else
      Debug.Log(lastResponse);
  }

	/// <summary>
	/// Returns the display price for a product id. Goods paid with virtual items are skipped. A
	/// matching market good gives its localized price, or, when that is empty, Price formatted as
	/// "0.00" plus "$" (for example 2.5 becomes "2.50$"). Otherwise the purchasable-item lookup is
	/// tried, and "$9999$" is returned when the item is not a market product or is not found.
	/// </summary>
	public string marketPrice (string productId) {
		String price="";
		foreach (VirtualGood vg in StoreInfo.Goods) {
			if (vg.PurchaseType is PurchaseWithVirtualItem) {
				continue;
			}else{
				if (productId == vg.ItemId)
				{				
					price = ((PurchaseWithMarket)vg.PurchaseType).MarketItem.MarketPriceAndCurrency;
          if (price == string.Empty)
          {
            price = ((PurchaseWithMarket)vg.PurchaseType).MarketItem.Price.ToString("0.00") + "$";  
          }
          return price;
				}
			}
		}
		//Si no hay en virtualgoods, lo buscamos en purchasableitem
		try
		{
			PurchasableVirtualItem pvi = StoreInfo.GetPurchasableItemWithProductId(productId);
			if (pvi.PurchaseType is PurchaseWithMarket){
				price = ((PurchaseWithMarket)pvi.PurchaseType).MarketItem.MarketPriceAndCurrency;
				Debug.Log("Precio de "+ productId + " = " + "prize");
				return price;
			}else
			{
				Debug.LogError("No es un producto del market");
				return "$9999$";
			}
		}
		catch (VirtualItemNotFoundException e)
		{
			Debug.LogError(e.ToString());
			return "$9999$";
		}
	}

  /// <summary>
  /// Re-sends store purchases whose local balance is still above zero, making one
  /// buy_product_server call per unit, since each OK takes one unit off. Example: a balance of 2
  /// with two OK answers gives two calls and a balance of 0. numberOfRetries counts failures for
  /// the whole pass, not per good, so after three failures no further good is attempted.
  /// </summary>
  private IEnumerator migrateBoughtProducts(){
    int numberOfRetries = 0;
    foreach (VirtualGood vg in StoreInfo.Goods){
      //Si es un producto de tienda y lo compramos pero aún no se ha entregado en el server, intentamos entregarlo ahora.
      if (vg.PurchaseType is PurchaseWithMarket && vg.GetBalance() > 0){
        while (numberOfRetries < 3 && vg.GetBalance() > 0){
          Debug.Log("Item : " + vg.ItemId + " con balance :" + vg.GetBalance());
          Debug.Log("Migrando compra a servidor");
          yield return StartCoroutine(buy_product_server(vg.ItemId));
          if (lastResponse != Response_status.response_status_type.OK){
            Debug.LogError("No se ha podido migrar compra a servidor");  
            numberOfRetries++;
          }
        }
      }
    }
  }

  /// <summary>
  /// Uses an energy potion of the given subtype. OK hides the popup. APPLICATION_ERROR ends the
  /// loop and opens the pirate popup. Any other result shows Retry.
  /// </summary>
  public IEnumerator use_energy_potion(int subtype)
  {
		Debug.Log ("use_energy_potion");
		if (use_dummy) {//there is no server
		} else {
      Request_use_energy_potion request = new Request_use_energy_potion();
      request.Auth = auth_data();
      request.Subtype = subtype;
      activateGameObjectSendingDataToServer(false, PopUpSendingDataToServer.SENDING_DATA);
      while(!serverCalled)
      {
        while(!serverRetry)
        {
          yield return new WaitForEndOfFrame();
        }      
        serverRetry = false; 

        yield return StartCoroutine(waitToSendServer());
        yield return StartCoroutine(Singleton<Server_api_real>.Instance.use_energy_potion(request));
        if (lastResponse == Response_status.response_status_type.OK)
        {
          serverCalling = false;
          serverCalled = true;
          gameObjectSendingDataToServer.SetActive(false);
        }else if (lastResponse == Response_status.response_status_type.APPLICATION_ERROR)
        {
          serverCalling = false;
          serverCalled = true;
          yield return StartCoroutine(activateGameObjectPirate((int)lastResponseError.error));
        }else
        {
          serverCalling = false;
          activateGameObjectRetry();
        }
      }
		}
	}

  /// <summary>
  /// Wraps the single id in a one-element array and uses the multiple-potion request.
  /// </summary>
  public IEnumerator use_runemal_potion(int type, int subtype, int iduserrunemal)
  {
    Debug.Log("use_runemal_potion");
    yield return StartCoroutine(use_runemal_potion_multiple(type, subtype, new int[]{iduserrunemal}));
  }

  /// <summary>
  /// Follows the same retry flow, but handles the outcome after the loop: OK hides the popup and
  /// APPLICATION_ERROR opens the pirate popup.
  /// </summary>
  public IEnumerator use_runemal_potion_multiple(int type, int subtype, int[] iduserrunemals)
  {
    Debug.Log("use_runemal_potion_multiple");
    if (use_dummy) {//there is no server
    } else {
      Request_use_runemal_potion_multiple request = new Request_use_runemal_potion_multiple();
      request.Auth = auth_data();
      request.Type = type;
      request.Subtype = subtype;
      request.User_runemal_ids = iduserrunemals;
      activateGameObjectSendingDataToServer(false, PopUpSendingDataToServer.SENDING_DATA);
      while(!serverCalled)
      {
        while(!serverRetry)
        {
          yield return new WaitForEndOfFrame();
        }      
        serverRetry = false; 

        yield return StartCoroutine(waitToSendServer());
        yield return StartCoroutine(Singleton<Server_api_real>.Instance.use_runemal_potion_multiple(request));
        if (lastResponse == Response_status.response_status_type.OK)
        {
          serverCalling = false;
          serverCalled = true;
        }else if (lastResponse == Response_status.response_status_type.APPLICATION_ERROR)
        {
          serverCalling = false;
          serverCalled = true;
        }else
        {
          serverCalling = false;
          activateGameObjectRetry();
        }
      }
      if (lastResponse == Response_status.response_status_type.OK)
      {
        gameObjectSendingDataToServer.SetActive(false);
      }else if (lastResponse == Response_status.response_status_type.APPLICATION_ERROR)
      {
        yield return StartCoroutine(activateGameObjectPirate((int)lastResponseError.error));
      }
    }
  }

  /// <summary>
  /// Sells one runemal by id. OK hides the popup, and APPLICATION_ERROR opens the pirate popup.
  /// </summary>
  public IEnumerator sell_runemal(int iduserrunemal)
  {
    Debug.Log("sell_runemal");
    if (use_dummy) {//there is no server
    } else {
      Request_sell_runemal request = new Request_sell_runemal();
      request.Auth = auth_data();
      request.User_runemal_id = iduserrunemal;
      activateGameObjectSendingDataToServer(false, PopUpSendingDataToServer.SENDING_DATA);
      while(!serverCalled)
      {
        while(!serverRetry)
        {
          yield return new WaitForEndOfFrame();
        }      
        serverRetry = false; 

        yield return StartCoroutine(waitToSendServer());
        yield return StartCoroutine(Singleton<Server_api_real>.Instance.sell_runemal(request));
        if (lastResponse == Response_status.response_status_type.OK)
        {
          serverCalling = false;
          serverCalled = true;
          gameObjectSendingDataToServer.SetActive(false);
        }else if (lastResponse == Response_status.response_status_type.APPLICATION_ERROR)
        {
          serverCalling = false;
          serverCalled = true;
          yield return StartCoroutine(activateGameObjectPirate((int)lastResponseError.error));
        }else
        {
          serverCalling = false;
          activateGameObjectRetry();
        }
      }
    }
  }  

  /// <summary>
  /// Evolves one runemal by id, with the same outcome handling as sell_runemal.
  /// </summary>
  public IEnumerator evolve_runemal (int iduserrunemal)
  {
    Debug.Log ("evolve_runemal");
    if (use_dummy) {//there is no server
    } else {
      Request_evolve_runemal request = new Request_evolve_runemal ();
      request.Auth = auth_data();
      request.User_runemal_id = iduserrunemal;
      activateGameObjectSendingDataToServer(false, PopUpSendingDataToServer.SENDING_DATA);
       while(!serverCalled)
      {
        while(!serverRetry)
        {
          yield return new WaitForEndOfFrame();
        }      
        serverRetry = false; 

        yield return StartCoroutine(waitToSendServer());
        yield return StartCoroutine(Singleton<Server_api_real>.Instance.evolve_runemal(request));
        if (lastResponse == Response_status.response_status_type.OK)
        {
          serverCalling = false;
          serverCalled = true;
          gameObjectSendingDataToServer.SetActive(false);
        }else if (lastResponse == Response_status.response_status_type.APPLICATION_ERROR)
        {
          serverCalling = false;
          serverCalled = true;
          yield return StartCoroutine(activateGameObjectPirate((int)lastResponseError.error));
        }else
        {
          serverCalling = false;
          activateGameObjectRetry();
        }
      }
    }
  }

  /// <summary>
  /// The TransactionID is created once before the loop, so every retry resends the same id.
  /// </summary>
  public IEnumerator offer_fountain()
  {
    Debug.Log ("offer_fountain");
    if (use_dummy) {//there is no server
    } else {
      Request_offer_fountain request = new Request_offer_fountain();
      request.Auth = auth_data();
      request.TransactionID = Guid.NewGuid().ToString();
      activateGameObjectSendingDataToServer(false, PopUpSendingDataToServer.SENDING_DATA);
      while(!serverCalled)
      {
        while(!serverRetry)
        {
          yield return new WaitForEndOfFrame();
        }      
        serverRetry = false; 

        yield return StartCoroutine(waitToSendServer());
        yield return StartCoroutine(Singleton<Server_api_real>.Instance.offer_fountain(request));
        if (lastResponse == Response_status.response_status_type.OK)
        {
          serverCalling = false;
          serverCalled = true;
          gameObjectSendingDataToServer.SetActive(false);
        }else if (lastResponse == Response_status.response_status_type.APPLICATION_ERROR)
        {
          serverCalling = false;
          serverCalled = true;
          yield return StartCoroutine(activateGameObjectPirate((int)lastResponseError.error));
        }else
        {
          serverCalling = false;
          activateGameObjectRetry();
        }
      }
    }
  }

  /// <summary>
  /// Captures a runemal of the given subtype. As with offer_fountain, one TransactionID covers all
  /// retries of this call.
  /// </summary>
  public IEnumerator capture_runemal(int subtype)
  {
    Debug.Log("capture_runemal");
    if (use_dummy) {//there is no server
    } else {
      Request_capture_runemal request = new Request_capture_runemal();
      request.Auth = auth_data();
      request.Subtype = subtype;
      request.TransactionID = Guid.NewGuid().ToString();
      activateGameObjectSendingDataToServer(false, PopUpSendingDataToServer.SENDING_DATA);
      while(!serverCalled)
      {
        while(!serverRetry)
        {
          yield return new WaitForEndOfFrame();
        }      
        serverRetry = false; 

        yield return StartCoroutine(waitToSendServer());
        yield return StartCoroutine(Singleton<Server_api_real>.Instance.capture_runemal(request));
        if (lastResponse == Response_status.response_status_type.OK)
        {
          serverCalling = false;
          serverCalled = true;
          gameObjectSendingDataToServer.SetActive(false);
        }else if (lastResponse == Response_status.response_status_type.APPLICATION_ERROR)
        {
          serverCalling = false;
          serverCalled = true;
          yield return StartCoroutine(activateGameObjectPirate((int)lastResponseError.error));
        }else
        {
          serverCalling = false;
          activateGameObjectRetry();
        }
      }
    }
  }

  /// <summary>
  /// Prepares and shows the blocking popup. In the Downloader scene it does nothing unless
  /// userForceLuke is true. For SENDING_DATA and LOADING_COMBAT it resets serverCalled to false and
  /// serverRetry to !userForceLuke, so a forced call leaves the loop waiting for a retry press.
  /// PIRATE changes no flags.
  /// </summary>
  private void activateGameObjectSendingDataToServer(bool userForceLuke, PopUpSendingDataToServer popUp)
  {
    
    if (Application.loadedLevelName != "Downloader" || userForceLuke) {
      if (popUp == PopUpSendingDataToServer.SENDING_DATA)
      {
        serverCalled = false;
        serverRetry = true && !userForceLuke;
        if (gameObjectSpriteRotates != null){
          gameObjectSpriteRotates.SetActive(false);
        }
        if (gameObjectRetry != null){
          gameObjectRetry.SetActive(false);
        }
      }else if (popUp == PopUpSendingDataToServer.LOADING_COMBAT)
      {
        serverCalled = false;
        serverRetry = true && !userForceLuke;
        if (gameObjectSpriteRotates != null){
          gameObjectSpriteRotates.SetActive(false);
        }
        if (gameObjectRetry != null){
          gameObjectRetry.SetActive(false);
        }
      }

      // Popup parts are found by tag and child path, then cached. Unity compares a destroyed
      // object as equal to null, so once the popup is destroyed the next call looks it up again.
      // If the tagged parent is missing, nothing is cached or shown.
      if (gameObjectSendingDataToServer == null)
      {
        GameObject gameObjectParentGameObjectSendingData = GameObject.FindWithTag("ParentGameObjectSendingData");
        if (gameObjectParentGameObjectSendingData != null)
        {
          gameObjectSendingDataToServer = gameObjectParentGameObjectSendingData.transform.FindChild("SendingDataToServer").gameObject;

          Transform transformPopUps = gameObjectSendingDataToServer.transform.FindChild("PopUps");

          Transform transformSendingData = transformPopUps.FindChild("SendingData");

          scriptWaitAndActivateGameObjectSendingData = transformSendingData.GetComponent<WaitAndActivateGameObjectSendingData>();

          gameObjectSpriteRotates = transformSendingData.FindChild("SpriteRotates").gameObject;

          Transform transformRetry = transformSendingData.FindChild("Retry");

          gameObjectRetry = transformRetry.gameObject;

          labelPopUpSendingData = transformRetry.FindChild("Tittle").GetComponent<UILabel>();
          // The Retry and pirate titles are set from localized strings only at lookup time.
          labelPopUpSendingData.text = Singleton<LocaleManager>.Instance.getString("no_server");

          gameObjectPopUpPirate = transformPopUps.FindChild("Pirate").gameObject;
          UILabel uiLabelCerdada = gameObjectPopUpPirate.transform.FindChild("Tittle").GetComponent<UILabel>();
          uiLabelCerdada.text = Singleton<LocaleManager>.Instance.getString("pirate");

          scriptWaitAndActivateGameObjectSendingData.enable(popUp);
        }
      }else
      {
        scriptWaitAndActivateGameObjectSendingData.enable(popUp);
      }
    }
  }

  /// <summary>
  /// Switches the popup to the Retry prompt and sets retryActivado. In Downloader the popup is
  /// first forced visible, which also clears serverRetry so the loop keeps waiting.
  /// </summary>
  public void activateGameObjectRetry()
  {
    retryActivado = true;
    if (Application.loadedLevelName == "Downloader")
    {
      activateGameObjectSendingDataToServer(true, PopUpSendingDataToServer.SENDING_DATA);
    }
    gameObjectSpriteRotates.SetActive(false);
    gameObjectRetry.SetActive(true);
  }

  /// <summary>
  /// Allows the waiting loop one more attempt and shows the spinner again in place of the Retry
  /// prompt.
  /// </summary>
  public void retry()
  {
    retryActivado = false;
    serverRetry = true;
    gameObjectSpriteRotates.SetActive(true);
    gameObjectRetry.SetActive(false);
  }

  /// <summary>
  /// Logs the player out and shows the pirate popup, then waits in 30-second steps with no end. A
  /// wrapper that yields on this coroutine never continues, and neither does that wrapper's caller.
  /// </summary>
  private IEnumerator activateGameObjectPirate(int errorCode)
  {
    logedIn = false;
    activateGameObjectSendingDataToServer(false, PopUpSendingDataToServer.PIRATE);
    while(true)
    {
      yield return new WaitForSeconds(30);      
    }

  }

  /// <summary>
  /// Replaces the Retry title with the localized disconnected text before showing Retry. That text
  /// stays until the popup is looked up again.
  /// </summary>
  private void activateGameObjectDisconnected()
  {
    labelPopUpSendingData.text = Singleton<LocaleManager>.Instance.getString("disconnected");
    activateGameObjectRetry();
  }

  /// <summary>
  /// Checks the client version with device details. It is skipped while another request is in
  /// flight or a Retry prompt is open. The slot is claimed before the popup appears, so firstWait
  /// stops the first loop pass from waiting for the slot again. After OK, either update flag sends
  /// the player to Downloader.
  /// </summary>
  public IEnumerator check_version()
  {
    if (use_dummy) {

    } else {
      //Comprobamos que no hay otro en vuelo y que no está pausada la app
      if (serverCalling == false && retryActivado == false){
        Debug.Log("Check Version");
        Request_check_version request = new Request_check_version();
        bool serverRetryDone = false;
        bool firstWait = true;
        request.Device = new Device_data();
        request.Device.uuid = SystemInfo.deviceUniqueIdentifier;
        request.Device.system = SystemInfo.deviceModel + "_" + SystemInfo.operatingSystem;
        request.Device.platform = Singleton<ResourceManager>.Instance.getPlatformString();

        string customstore = Singleton<ConfigManager>.Instance.getConfig("customstore");
        if (customstore.Length > 0)
        {
          request.Device.customstore = customstore;
        }

        request.Device.clientversion = Singleton<ConfigManager>.Instance.getConfig("clientversion");

        yield return StartCoroutine(waitToSendServer());

        activateGameObjectSendingDataToServer(false, PopUpSendingDataToServer.SENDING_DATA);

        while(!serverCalled)
        {
          // serverRetryDone records that at least one wait for retry happened, meaning the Retry
          // prompt was used.
          while(!serverRetry)
          {
            serverRetryDone = true;           
            yield return new WaitForEndOfFrame();
          }         
          serverRetry = false;

          if (firstWait)
          {
            firstWait = false;
          }else
          {
            yield return StartCoroutine(waitToSendServer());
          }

          yield return StartCoroutine(Singleton<Server_api_real>.Instance.check_version(request));
          if (lastResponse == Response_status.response_status_type.OK)
          {
            serverCalling = false;
            serverCalled = true;
          }else
          {
            serverCalling = false;
            activateGameObjectRetry();
          }
        }

        // In Downloader the popup is shown only when a Retry forced it, so it is hidden only in
        // that case. In other scenes it is hidden if it is visible.
        if (Application.loadedLevelName == "Downloader")
        {
          if (serverRetryDone)
          {
            gameObjectSendingDataToServer.SetActive(false);
          }
        }else if (gameObjectSendingDataToServer != null && gameObjectSendingDataToServer.activeSelf)
        {
          gameObjectSendingDataToServer.SetActive(false);
        }
        if (lastResponse == Response_status.response_status_type.OK)
        {
          if (Singleton<Server_api>.Instance.mustUpdateClient || Singleton<Server_api>.Instance.mustUpdateAssets)
          {
            serverCalling = false;
            Singleton<Server_api>.Instance.cargaScena("Downloader", false);
          }
        }
      }
		}
  }

  /// <summary>
  /// Sends the chosen starter runemal. OK hides the popup, and APPLICATION_ERROR opens the pirate
  /// popup.
  /// </summary>
  public IEnumerator first_runemal(int selected)
  {
    Debug.Log("First Runemal");
    Request_first_runemal request = new Request_first_runemal();
    if (use_dummy) {

    } else {
      request.Auth = auth_data();
      request.Selected = selected;
      activateGameObjectSendingDataToServer(false, PopUpSendingDataToServer.SENDING_DATA);
      while(!serverCalled)
      {
        while(!serverRetry)
        {
          yield return new WaitForEndOfFrame();
        }      
        serverRetry = false; 

        yield return StartCoroutine(waitToSendServer());
        yield return StartCoroutine(Singleton<Server_api_real>.Instance.first_runemal(request));
        if (lastResponse == Response_status.response_status_type.OK)
        {
          serverCalling = false;
          serverCalled = true;
          gameObjectSendingDataToServer.SetActive(false);
        }else if (lastResponse == Response_status.response_status_type.APPLICATION_ERROR)
        {
          serverCalling = false;
          serverCalled = true;
          yield return StartCoroutine(activateGameObjectPirate((int)lastResponseError.error));
        }else
        {
          serverCalling = false;
          activateGameObjectRetry();
        }
      }
    }
  }

  /// <summary>
  /// Requests the ad reward. Unlike the other wrappers it has no dummy check, so it always calls
  /// Server_api_real.
  /// </summary>
  public IEnumerator adreward_win_coins()
  {
    Debug.Log("adreward_win_coins");
    Request_reward_coins request = new Request_reward_coins();
    request.Auth = auth_data();
    activateGameObjectSendingDataToServer(false, PopUpSendingDataToServer.SENDING_DATA);
    while(!serverCalled)
    {
      while(!serverRetry)
      {
        yield return new WaitForEndOfFrame();
      }
      serverRetry = false;

      yield return StartCoroutine(waitToSendServer());
      yield return StartCoroutine(Singleton<Server_api_real>.Instance.adreward_win_coins(request));
      if (lastResponse == Response_status.response_status_type.OK)
      {
        serverCalling = false;
        serverCalled = true;
        gameObjectSendingDataToServer.SetActive(false);
      }else if (lastResponse == Response_status.response_status_type.APPLICATION_ERROR)
      {
        serverCalling = false;
        serverCalled = true;
        yield return StartCoroutine(activateGameObjectPirate((int)lastResponseError.error));
      }else
      {
        serverCalling = false;
        activateGameObjectRetry();
      }
    }
  }
}
