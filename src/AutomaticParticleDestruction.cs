using UnityEngine;
using System.Collections;

// This component causes the particle effect to destroy itself when it is finished
public class AutomaticParticleDestruction : MonoBehaviour {

    private float currentTime;
    private float duration;

    /// <summary>
    /// The particle registers itself in the pause list and schedules its own destruction after one
    /// system duration.
    /// </summary>
    void Awake() {
        currentTime = 0;
        duration = particleSystem.duration;
        OnClickButtonPauseGame.listGameObjectsParticles.Add(gameObject);
        StartCoroutine(waitAndDestroy(gameObject, duration));
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so a paused timeScale also delays the destruction.
    /// </summary>
    private IEnumerator waitAndDestroy(GameObject gameObject, float duration) {
        yield return new WaitForSeconds(duration);
        Destroy(gameObject);
    }

    /// <summary>
    /// OnEnable also runs right after Awake, so the object may be added to the pause list twice.
    /// </summary>
    void OnEnable() {
        OnClickButtonPauseGame.listGameObjectsParticles.Add(gameObject);
        // When re-enabled, the effect resumes from its accumulated time, or is destroyed if that
        // time already exceeds its duration. Disabling stopped the destroy coroutine, so it is
        // scheduled again for the time that is left.
        if (currentTime > duration) {
            Destroy(gameObject);
        } else {
            particleSystem.Simulate(currentTime);
            particleSystem.Play();
            StartCoroutine(waitAndDestroy(gameObject, duration - currentTime));
        }
    }

    /// <summary>
    /// The particle time is kept at every disable so a pause/resume cycle continues from the same
    /// point; after Simulate it already counts the time of the earlier cycles.
    /// </summary>
    void OnDisable() {
        currentTime = particleSystem.time;
    }
}
