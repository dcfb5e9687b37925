/*
 * Prepares the state that waits before the puzzle starts. Each enable restarts a looping lock
 * fade-in from near-zero alpha, enables the start-puzzle collider, and advances the tutorial if it
 * is waiting at one of two steps.
 */
using UnityEngine;

public class StateWaitStartPuzzle : MonoBehaviour {
    public BoxCollider startPuzzleCollider;
    public Animation animationsLock;
    public UISprite spriteLock;
    public Tutorial scriptTutorial;

    void Awake() {
        // Set once here so that every later Play in OnEnable loops.
        animationsLock["IncreaseAlphaLock"].wrapMode = WrapMode.Loop;
    }

    void OnEnable () {
        spriteLock.alpha = 0.001f;
        animationsLock.Play("IncreaseAlphaLock");
        startPuzzleCollider.enabled = true;
        if (scriptTutorial.stateTutorial == Tutorial.StatesTutorial.hasToClickGateSecondTurnFirstCombat) {
            scriptTutorial.hasToClickGateSecondTurnFirstCombat();
        }
        else if (scriptTutorial.stateTutorial == Tutorial.StatesTutorial.hasToClickTutorialTextSecondHavok) {
            scriptTutorial.hasToClickTutorialTextSpeaker("Havok", "tutorial_14");
        }
    }
}
