/*
 * Capture tutorial that shows one object of gameObjectsTutorials per step. OnEnable starts it
 * during the first-capture stage, and the capture button advances it.
 */
using UnityEngine;

public class TutorialCaptureRunemal : TutorialBase
{
    public int step;
    public GameObject[] gameObjectsTutorials;
    public BoxCollider boxColliderTutorialTextStep1;
    public UIWidget[] widgetsButtonTutorialStep1;

    private void OnEnable()
    {
        if (Singleton<User>.Instance.Tutorial_step == User.Tutorial_step_enum.FIRST_CAPTURE)
        {
            nextStep();
        }
    }

    public override void nextStep()
    {
        // A negative step means nothing is shown yet, so starting from -1 the first call only
        // shows element 0; past the array's end, nothing more is shown.
        if (step >= 0)
        {
            gameObjectsTutorials[step].SetActive(false);
        }

        step++;

        if (step == 1)
        {
            boxColliderTutorialTextStep1.enabled = false;

            setDefaultDepthWidgets(widgetsButtonTutorialStep1);

            widgetsOverCover(widgetsButtonTutorialStep1);
        }

        if (step < gameObjectsTutorials.Length)
        {
            gameObjectsTutorials[step].SetActive(true);
        }
    }
}
