/*
 * Plays a press animation for a button. It disables the collider so the button cannot be pressed
 * again mid-animation, optionally tells a level manager the parent's name, and plays a click
 * sound. It then grows the transform to maxScale and shrinks it back over successive frames, and
 * re-enables the collider. OnEnable resets the collider, the flag and the scale, so an object
 * deactivated mid-animation comes back at rest. Callers start play as a coroutine and wait on it
 * before acting.
 */
using UnityEngine;
using System.Collections;

public class ButtonAnimation : MonoBehaviour {

    public BoxCollider boxCollider;
    public Transform transform;
    public float maxScale;
    /// <summary>
    /// Set true to skip one play; play clears it on every call, whether or not it animated.
    /// </summary>
    public bool disabledAnimation;
    public ButtonsLoadLevelManager scriptButtonsLoadLevelManager;
    public string soundToPlay;

    private void OnEnable()
    {
        boxCollider.enabled = true;
        disabledAnimation = false;
        transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

    public IEnumerator play()
    {
        // With timeScale 0, Time.deltaTime is 0 and the scale loops would never advance, so the
        // whole animation is skipped while paused.
        if (Time.timeScale != 0.0f && !disabledAnimation)
        {
            boxCollider.enabled = false;

            if (scriptButtonsLoadLevelManager != null)
            {
                scriptButtonsLoadLevelManager.buttonAnimation(true, transform.parent.name);
            }

            // An empty soundToPlay falls back to the shared menu click.
            if (soundToPlay.Length == 0)
            {
                Singleton<AudioManager>.Instance.playSFXLocal("click_menu");
            }
            else
            {
                Singleton<AudioManager>.Instance.playSFX(soundToPlay);
            }

            float originalScale = transform.localScale.x;
            float scale = originalScale;
            // Scale units per second: from 1.0 to a maxScale of 1.2 takes 0.08 s each way.
            float speed = 2.5f;

            while (scale < maxScale)
            {
                scale = Mathf.MoveTowards(scale, maxScale, speed * Time.deltaTime);
                transform.localScale = new Vector3(scale, scale, 1.0f);
                yield return null;
            }

            scale = maxScale;

            transform.localScale = new Vector3(scale, scale, 1.0f);
                        
            while (scale > originalScale)
            {
                scale = Mathf.MoveTowards(scale, originalScale, speed * Time.deltaTime);
                transform.localScale = new Vector3(scale, scale, 1.0f);
                yield return null;
            }

            scale = originalScale;

            transform.localScale = new Vector3(scale, scale, 1.0f);            

            boxCollider.enabled = true;                  
        }

        disabledAnimation = false;
    }
}
