/*
 * Handles a click on tutorial text. It plays a menu click sound and then forwards the click to the
 * Tutorial component on the parent object, calling the single handler that matches the tutorial's
 * current state.
 */
using UnityEngine;

public class OnClickTutorialText : MonoBehaviour {
    void OnClick() {
        // The Tutorial is looked up on the parent at every click, so the parent must carry a
        // Tutorial component or reading its state below fails.
        Tutorial tutorial = transform.parent.GetComponent<Tutorial>();
        // The sound plays on every click, even when the state matches none of the branches below.
        Singleton<AudioManager>.Instance.playSFXLocal("click_menu");
        // At most one handler runs per click; in any other tutorial state the click does nothing
        // beyond the sound.
        if (tutorial.stateTutorial == Tutorial.StatesTutorial.hasToClickCombinationOfPuzzleRunes) {
            tutorial.clickedTutorialTextStartCombat();
        }
        else if (tutorial.stateTutorial == Tutorial.StatesTutorial.hasToClickTutorialTextShowTimer) {
            tutorial.clickedTutorialTextShowTimer();
        }
        else if (tutorial.stateTutorial == Tutorial.StatesTutorial.hasToClickTutorialTextShowSelectedTarget) {
            tutorial.clickedTutorialTextShowSelectedTarget();
        }
        else if (tutorial.stateTutorial == Tutorial.StatesTutorial.hasToClickTutorialTextNextCombat) {
            tutorial.clickedTutorialTextNextCombat();
        }
        else if (tutorial.stateTutorial == Tutorial.StatesTutorial.hasToClickTutorialTextShowSecondCombat) {
            tutorial.clickedTutorialTextShowSecondCombat();
        }
        else if (tutorial.stateTutorial == Tutorial.StatesTutorial.hasToClickTutorialTextShowDaeva) {
            tutorial.clickedTutorialTextShowDaeva();
        }
        else if (tutorial.stateTutorial == Tutorial.StatesTutorial.hasToClickTutorialTextRunemalInformationCard) {
            tutorial.clickedTutorialTextRunemalInformationCard();
        }
    }
}
