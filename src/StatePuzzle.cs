/*
 * Runs the timed puzzle phase. OnEnable resets the counter to ten seconds. startTimer counts it
 * down through the pause coroutine, updating the fill sprite and the rounded-up seconds label.
 * Then closeGate plays the gate closing, waits for the rune coroutines in CombatNoPhysics to
 * finish, switches combat to choosing abilities, and disables this object.
 */
using UnityEngine;
using System.Collections;

public class StatePuzzle : MonoBehaviour {
    
    public CombatNoPhysics combatNoPhysics;
    public GameObject gameObjectTimer;
    public Animation animationsGate; 
    public GameObject stateChooseAbilities;
    public UISprite timer;
	public UILabel remainingTime;
    private float timeCounter;
	private float durationStatePuzzle = 10;

    void OnEnable() {
        timeCounter = durationStatePuzzle;
        remainingTime.color = Color.white;
    }

    public IEnumerator startTimer () {
        gameObjectTimer.SetActive(true);
        while (timeCounter > 0) {
            timeCounter -= Time.deltaTime;
            timer.fillAmount = timeCounter / durationStatePuzzle;
            remainingTime.text = Mathf.CeilToInt (timeCounter).ToString ();
            // The threshold is RoundToInt(10/3) = 3, so the label turns red once the counter is
            // under 3 s, when it shows 3 or less.
            if (timeCounter < Mathf.RoundToInt (durationStatePuzzle / 3)) {
                remainingTime.color = Color.red;
            }
            yield return StartCoroutine(Singleton<PauseCoroutine>.Instance.yieldForPause());
        }
        gameObjectTimer.SetActive(false);
        StartCoroutine(closeGate());
    }

    IEnumerator closeGate() {
        animationsGate.Play("CloseGate");
        animationsGate.PlayQueued("ReboundGate");
        while (animationsGate.isPlaying) {
            yield return StartCoroutine(Singleton<PauseCoroutine>.Instance.yieldForPause());
        }
        Singleton<AudioManager>.Instance.playSFX("door_close");

        yield return new WaitForSeconds(0.5f);
        // Waits until no rune destroy-and-create coroutines are running, so ability choice does
        // not start while runes are still changing.
        while (combatNoPhysics.numberOfCoroutinesDestroyAndCreateRunesPlaying > 0) {
            yield return null;
        }
        CombatData.state = CombatData.StatesCombat.chooseAbilities;
        stateChooseAbilities.SetActive(true);
        gameObject.SetActive(false);
    }

    //ONLY USE FOR TUTORIAL
    public void makeTimerVisibleForTutorial() {
        gameObjectTimer.SetActive(true);
		timer.fillAmount = 1;
		remainingTime.text = durationStatePuzzle.ToString();
    }
}
