/*
 * Moves between scenes on click. If the game is paused (time scale zero), it first undoes the
 * pause: it flags a quit on the server API, marks no quest as started, unpauses audio, destroys
 * every Sfx-tagged object and restores the time scale. A back button pops the previous scene name
 * from the server API's stack when one is there. Otherwise it opens the named level, or the
 * achievements or leaderboards overlay.
 */
using UnityEngine;
using System.Collections;

public class OnClickButtonLoadLevel : MonoBehaviour
{
	public ButtonAnimation scriptButtonAnimation;
	public bool isButtonBack;
	public bool toAddStackPreviousLevelsNames;
	public string levelName;
	public GameObject gameObjectPopUpNotConnected;
	public bool notPushInStack;

	/// <summary>
	/// Each back button registers itself with the server API when enabled, so the one enabled most
	/// recently is the one stored.
	/// </summary>
	void OnEnable()
	{
		if(isButtonBack)
		{
			Singleton<Server_api>.Instance.scriptOnClickButtonLoadLevel = this;
		}
	}
	
	public IEnumerator OnClick()
	{
		bool pushInStack = !notPushInStack;

		if(Time.timeScale == 0)
		{
			// Leaving from a paused state never pushes the current scene onto the stack.
			pushInStack = false;
			Singleton<Server_api>.Instance.clickedButtonQuit = true;
			Singleton<RegenerationHp>.Instance.StartedQuest = false;
			
			Singleton<AudioManager>.Instance.pause(false);
			GameObject[] gameObjects = GameObject.FindGameObjectsWithTag ("Sfx");
			
			for(int i=0;i < gameObjects.Length;i++)
			{
				Destroy(gameObjects[i]);
			}
			
			Time.timeScale = 1;
		}

		// The animation plays only when this button's own GameObject is active.
		if(gameObject.activeSelf)
		{
			yield return StartCoroutine (scriptButtonAnimation.play ());
		}

		if (isButtonBack) {
			if (Singleton<Server_api>.Instance.stackPreviousLevelsNames.Count > 0) {
				// The popped scene loads with the push flag off, so going back does not add the
				// scene being left.
				Singleton<Server_api>.Instance.cargaScena (Singleton<Server_api>.Instance.stackPreviousLevelsNames.Pop (), false);
			} else {
				loadLevel (pushInStack);
			}
		} else {
			loadLevel(pushInStack);
		}
	}
	
	private void loadLevel(bool pushInStack)
	{
			if (!string.IsNullOrEmpty (levelName)) {

				if (levelName == "Achievements") {
					// These two names open social overlays rather than scenes; a false result
					// shows the not-connected pop-up.
					if (!Singleton<SocialManager>.Instance.showAchievements ()) {
						configurePopUp ();
					}
				} else if (levelName == "Leaderboards") {
					if (!Singleton<SocialManager>.Instance.showLeaderboards ()) {
						configurePopUp ();
					}
				} else {
					Singleton<Server_api>.Instance.cargaScena (levelName, pushInStack);
				}
			}
	}
	
	private void configurePopUp()
	{
		gameObjectPopUpNotConnected.SetActive (true);
	}
}
