/*
 * Decides the start flow. With no stored "AuthDataUuid", the start object is hidden and username
 * entry is shown. Otherwise it logs in, sends returning players to Map and shows a welcome popup
 * on first login. A failed login changes nothing on screen here.
 */
using UnityEngine;
using System.Collections;

public class StartScreenManager : MonoBehaviour {
	public GameObject gameObjectStart;
	public GameObject gameObjectParentUsername;

    public GameObject gameObjectPopUpWelcomeToRuneIsland;

    public OnClickButtonLoadLevel scriptOnClickButtonLoadLevel;

	void Awake () {
		// A stored value of length 0 counts the same as a missing one and leads to username entry.
		if (SecurePlayerPrefs.GetString ("AuthDataUuid", "password").Length == 0) {
			gameObjectStart.SetActive (false);
			gameObjectParentUsername.SetActive (true);
		} else {
			StartCoroutine(login());
		}
	}

	IEnumerator login(){
		// Yielding the nested coroutine waits until loginAndGoScene has finished, so logedIn is
		// read only after the login attempt is over.
		yield return StartCoroutine (Singleton<Server_api>.Instance.loginAndGoScene (Application.loadedLevelName));
        if (Singleton<Server_api>.Instance.logedIn)
        {
            if (Singleton<User>.Instance.Tutorial_step != User.Tutorial_step_enum.FIRST_LOGIN)
            {
                // At the first-combat step, the button's target is also set to "Map" before the
                // scene load is requested.
                if (Singleton<User>.Instance.Tutorial_step == User.Tutorial_step_enum.FIRST_COMBAT)
                {
                    scriptOnClickButtonLoadLevel.levelName = "Map";
                }
                Singleton<Server_api>.Instance.cargaScena("Map", true);
            }
            else
            {
                gameObjectStart.SetActive(false);
                gameObjectParentUsername.SetActive(false);
                gameObjectPopUpWelcomeToRuneIsland.SetActive(true);
            }
        }
	}
}
