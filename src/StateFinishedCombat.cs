/*
 * Decides what follows a finished combat from the flags in Information_turn. A loss plays defeat
 * music and shows the defeat popup. In the last combat of quest 56 it also fades in a black
 * texture, sets StoryModeScreenManager.step and loads StoryMode; otherwise it loads ExpScreen. A
 * win on an earlier combat starts the next combat, after a tutorial text if one is pending; a win
 * on the last combat shows victory and loads ExpScreen.
 */
using UnityEngine;
using System.Collections;

public class StateFinishedCombat : MonoBehaviour 
{
	public GameObject gameObjectPopUpDefeat;
	public GameObject gameObjectPopUpVictory;

	public Tutorial scriptTutorial;
	
	public UITexture textureBlackFinalCombat;
	
	void OnEnable()
	{
		if (Singleton<Information_turn>.Instance.Died_user_runemals) {
			Singleton<AudioManager>.Instance.playMusic("rm_defeat");
			
			gameObjectPopUpDefeat.SetActive(true);

			// Num_combats - 1 is compared against Current_combat as the final combat, as in the
			// victory branch below.
			if (Singleton<Current_quest>.Instance.Quest.Id == 56 && Singleton<Current_quest>.Instance.Current_combat == Singleton<Current_quest>.Instance.Quest.Num_combats - 1) {
				this.textureBlackFinalCombat.gameObject.SetActive(true);
				StartCoroutine(waitOneSecondAndIncreaseAlpha(this.textureBlackFinalCombat));

				StoryModeScreenManager.step = 9;
				
				StartCoroutine(waitTwoSecondsAndLoadLevel("StoryMode"));
			} else {
				StartCoroutine(waitTwoSecondsAndLoadLevel("ExpScreen"));
			}
		} else {
			// With neither flag set, nothing happens.
			if (Singleton<Information_turn>.Instance.Died_enemies_runemals) {
				if (Singleton<Current_quest>.Instance.Current_combat < Singleton<Current_quest>.Instance.Quest.Num_combats - 1) {
					StartCoroutine(this.waitInTutorialAndNextCombat());
				} else {
					Singleton<AudioManager>.Instance.playMusic("rm_victory");
					
					this.gameObjectPopUpVictory.SetActive(true);

					StartCoroutine(waitTwoSecondsAndLoadLevel("ExpScreen"));
				}
			}
		}
	}

	private IEnumerator waitOneSecondAndIncreaseAlpha(UITexture texture)
	{
		yield return new WaitForSeconds(1f);

		while (texture.alpha < 1f) {
			// Alpha rises by 1.2 per second, so from zero it reaches 1 in under a second. Each
			// step yields through yieldForPause.
			texture.alpha = Mathf.MoveTowards(texture.alpha, 1f, 1.2f * Time.deltaTime);
			
			yield return StartCoroutine(Singleton<PauseCoroutine>.Instance.yieldForPause());
		}
	}

	private IEnumerator waitInTutorialAndNextCombat()
	{
		if (this.scriptTutorial.stateTutorial == Tutorial.StatesTutorial.hasToClickTutorialTextNextCombat) {
			yield return StartCoroutine(this.scriptTutorial.hasToClickTutorialTextNextCombat());
		}
				
		StartCoroutine(Singleton<Server_api>.Instance.next_combat());
	}

	private IEnumerator waitTwoSecondsAndLoadLevel(string levelName)
	{
		yield return new WaitForSeconds(2f);

		// end_quest has to finish before cargaScena loads the next scene.
		yield return StartCoroutine(Singleton<Server_api>.Instance.end_quest());

		Singleton<Server_api>.Instance.cargaScena(levelName, false);
	}
}
