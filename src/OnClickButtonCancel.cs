/*
 * Cancel button that hides the current panel and shows the previous one if set; the animation runs
 * only when assigned, and close can also be called without it.
 */
using UnityEngine;
using System.Collections;

public class OnClickButtonCancel : ClosePopUp
{
    public ButtonAnimation scriptButtonAnimation;
    public GameObject previousGameObject;
    public GameObject currentGameObject;

    public IEnumerator OnClick()
    {
        if (scriptButtonAnimation != null)
        {
            yield return StartCoroutine(scriptButtonAnimation.play());
        }

        close();
    }

    public override void close()
    {
        currentGameObject.SetActive(false);

        if (previousGameObject != null)
        {
            previousGameObject.SetActive(true);
        }
    }
}
