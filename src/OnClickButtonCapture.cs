/*
 * Capture button: after the animation it advances the capture tutorial while the user is on the
 * first-capture stage. It then passes the grandparent object's name, parsed as an integer, to the
 * step manager's capture handler.
 */
using UnityEngine;
using System.Collections;

public class OnClickButtonCapture : MonoBehaviour
{
    public ButtonAnimation scriptButtonAnimation;
    public NextStepInventoryAndShopManager scriptNextStepInventoryAndShopManager;
    public TutorialBase scriptTutorialBase;

    IEnumerator OnClick()
    {
        yield return StartCoroutine(scriptButtonAnimation.play());

        if (Singleton<User>.Instance.Tutorial_step == User.Tutorial_step_enum.FIRST_CAPTURE)
        {
            scriptTutorialBase.nextStep();
        }

        scriptNextStepInventoryAndShopManager.onClickButtonCapture(int.Parse(transform.parent.parent.name));
    }
}
