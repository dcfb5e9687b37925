/*
 * Opens the puzzle gate when it is clicked. First it advances the tutorial if it is waiting for
 * this click. It then disables the gate's collider and runs a coroutine that switches combat to
 * the puzzle state, fades the lock out, and shakes and opens the gate. After that it lets the
 * tutorial run its puzzle steps and finally starts the puzzle timer. Every animation wait yields
 * through the pause coroutine, so pausing the game holds the sequence.
 */
using UnityEngine;
using System.Collections;

public class OnClickStartTimer : MonoBehaviour {

    public Tutorial scriptTutorial;
    public CombatNoPhysics combatNoPhysics;
    public GameObject puzzle;
    public StatePuzzle scriptStatePuzzle;
    public GameObject waitStartPuzzle;
    BoxCollider gateCollider;
    Animation animationsGate;
    Animation animationsLock;
	UISprite spriteLock;

    void Start() {
        gateCollider = gameObject.GetComponent<BoxCollider>();
        animationsGate = gameObject.GetComponent<Animation>();
        animationsLock = transform.FindChild("Lock").gameObject.GetComponent<Animation>();
		spriteLock = transform.FindChild ("Lock").gameObject.GetComponent<UISprite> ();
    }

    void OnClick() {
        if (scriptTutorial.stateTutorial == Tutorial.StatesTutorial.hasToClickGate) {
            scriptTutorial.clickedGate();
        } else if (scriptTutorial.stateTutorial == Tutorial.StatesTutorial.hasToClickGateSecondTurnFirstCombat) {
            scriptTutorial.clickedGateSecondTurnFirstCombat();
        }
        // Turned off before the sequence starts so repeated clicks cannot start a second gate
        // animation; nothing in this class turns it back on.
        gateCollider.enabled = false;
        StartCoroutine(animationGate());
        Singleton<AudioManager>.Instance.playSFX("door_open");
    }

    IEnumerator animationGate() {
        CombatData.state = CombatData.StatesCombat.puzzle;
        puzzle.SetActive(true);
        waitStartPuzzle.SetActive(false);
        
        animationsLock.Stop("IncreaseAlphaLock");
        animationsLock.Play("DecreaseAlphaLock");
        while (animationsLock.isPlaying) {
            yield return StartCoroutine(Singleton<PauseCoroutine>.Instance.yieldForPause());
        }
		// Alpha is set to zero explicitly once the fade has stopped playing, so the lock stays
		// hidden.
		spriteLock.alpha = 0;
        animationsGate.Play("ShakeGate");
        animationsGate.PlayQueued("OpenGate");
        // In this tutorial step the rune colliders are switched off while the gate opens, so runes
        // cannot be pressed before the tutorial coroutine below runs.
        if (scriptTutorial.stateTutorial == Tutorial.StatesTutorial.hasToClickCombinationOfPuzzleRunes) {
            combatNoPhysics.setEnabledAllRunesColliders(false);
        }

        while (animationsGate.isPlaying) {
            yield return StartCoroutine(Singleton<PauseCoroutine>.Instance.yieldForPause());
        }
        if (scriptTutorial.stateTutorial == Tutorial.StatesTutorial.hasToClickCombinationOfPuzzleRunes) {
            yield return StartCoroutine(scriptTutorial.hasToClickCombinationOfPuzzleRunes());
        } else if (scriptTutorial.stateTutorial == Tutorial.StatesTutorial.hasToClickCombinationOfPuzzleRunesSecondCombat) {
            yield return StartCoroutine(scriptTutorial.hasToClickCombinationOfPuzzleRunesSecondCombat());
        }

        // The timer starts only after any tutorial coroutine above has returned.
        StartCoroutine(scriptStatePuzzle.startTimer());
    }
}
