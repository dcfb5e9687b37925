/*
 * Main-menu tutorial text shown during the first-offer stage; nextStep hides it.
 */
using UnityEngine;

public class TutorialMainMenu : TutorialBase
{
    public GameObject gameObjectTutorial;
    public SetLabel scriptSetLabel;

    private void Awake()
    {
        if (Singleton<User>.Instance.Tutorial_step == User.Tutorial_step_enum.FIRST_OFFER)
        {
            // The first visit marks tutorial 38 as read and keeps the label's key; later visits
            // switch the label to "tutorial_42".
            if (TutorialPlayerPrefs.isFinishedTutorial(TutorialPlayerPrefs.readedTutorial_38))
            {
                scriptSetLabel.key = "tutorial_42";
            }
            else
            {
                TutorialPlayerPrefs.finishTutorial(TutorialPlayerPrefs.readedTutorial_38);
            }

            gameObjectTutorial.SetActive(true);
        }
    }

    public override void nextStep()
    {
        gameObjectTutorial.SetActive(false);
    }
}
