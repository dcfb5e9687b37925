/*
 * Boot sequence: Awake starts loadGame, which initializes social, loads resources, reloads locale
 * and config, and inits notifications. It then waits until Start sets initialized before loading
 * "StartScreen".
 */
using UnityEngine;
using System.Collections;

public class LoaderGame : MonoBehaviour {

	// Variables
	private bool initialized;

	// At launch
	void Awake() {
		StartCoroutine(loadGame());
	}

	IEnumerator loadGame () {
		Singleton<SocialManager>.Instance.init();
		yield return StartCoroutine(Singleton<ResourceManager>.Instance.LoadGame());
		Singleton<LocaleManager>.Instance.reload();
		Singleton<DynamicConfigManager>.Instance.reload();
		Singleton<LocalNotificationsManager>.Instance.Init();
		while (!initialized) {
			yield return new WaitForEndOfFrame();
		}
		Singleton<Server_api>.Instance.cargaScena("StartScreen", false);
	}

	void Start () {		
		// Soomla
		Singleton<Server_api>.Instance.init_soomla();
		initialized = true;
	}
}
