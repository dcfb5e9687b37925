/*
 * Handles a click on one runemal portrait in the grid. After the tutorial gate check, click plays
 * a bounce, clears the new flag for the runemal whose id is the parent's name, and then routes by
 * context. In the Inventory scene the click uses an item on that runemal; elsewhere the static
 * indexRunemalFromTeamToChange chooses between opening its information panel and confirming a
 * change.
 */
using UnityEngine;
using System.Collections;

public class OnClickPortraitRunemal : MonoBehaviour {

	public NextStepInventoryAndShopManager scriptNextStepInventoryAndShopManager;
	/// <summary>
	/// Shared by every portrait: -1 opens the information panel, and any other value sends clicks
	/// to onClickConfirmChangeRunemal.
	/// </summary>
	public static int indexRunemalFromTeamToChange;
	public RunemalInformationManager scriptRunemalInformationManager;
	public TeamInformationListOfRunemals scriptTeamInformationListOfRunemals;
	private Transform parent;
	public UIWidget widgetLifeBar;
	public UITexture texturePanel;
	public GameObject gameObjectCanEvolve;
	public UILabel[] labelsLevel;
	public GameObject gameObjectTimeToResurrect;
	public SetEnabledButtonTeamTutorial scriptSetEnabledButtonTeamTutorial;

	private void Awake () {
		// Cached because the parent's name carries the user runemal id and the parent is the
		// object that gets scaled.
		parent = transform.parent;
	}

	private void OnClick () {
		if (scriptSetEnabledButtonTeamTutorial != null) {
			if (scriptSetEnabledButtonTeamTutorial.disabled) {
				Singleton<AudioManager>.Instance.playSFX("error");
			} else {
				StartCoroutine (click());
			}
		} else {
			StartCoroutine (click());
		}
	}

	private IEnumerator click () {
		yield return StartCoroutine(animationClick ());
		
		NewRunemalsPlayerPrefs.delete (int.Parse (parent.name));

		if (Application.loadedLevelName == "Inventory") {
			scriptNextStepInventoryAndShopManager.onClickButtonUseOnRunemal (int.Parse (parent.name));
		} else if (indexRunemalFromTeamToChange == -1){
			scriptRunemalInformationManager.enableAndSetRunemalInformation (parent.name, parent.parent.name, widgetLifeBar, texturePanel, gameObjectCanEvolve, labelsLevel, gameObjectTimeToResurrect);
		} else {
			scriptTeamInformationListOfRunemals.StartCoroutine (scriptTeamInformationListOfRunemals.onClickConfirmChangeRunemal (parent.name));
		}
	}

	private IEnumerator animationClick () {
		// The collider stays off for the whole bounce, so repeated clicks cannot start overlapping
		// animations or actions.
		GetComponent<BoxCollider> ().enabled = false;
		Singleton<AudioManager>.Instance.playSFXLocal("click_menu");
		
		float maxScale = 1.15f;
		float originalScale = parent.localScale.x;
		float scale = originalScale;
		float speed = 2.5f;
		
		// Scales at 2.5 units per second up to 1.15 and back; from 1.0 each leg takes about 0.06
		// s.
		while (scale < maxScale) {
			scale = Mathf.MoveTowards (scale, maxScale, speed * Time.deltaTime);
			parent.localScale = new Vector3 (scale, scale, 1);
			yield return null;
		}
		
		scale = maxScale;
		parent.localScale = new Vector3 (scale, scale, 1);
		
		while (scale > originalScale) {
			scale = Mathf.MoveTowards (scale, originalScale, speed * Time.deltaTime);
			parent.localScale = new Vector3 (scale, scale, 1);
			yield return null;
		}
		
		scale = originalScale;
		parent.localScale = new Vector3 (scale, scale, 1);
		
		GetComponent<BoxCollider> ().enabled = true;
	}
}
