/*
 * Quest tutorial: enableTutorial shows the covers and the tutorial text, and each nextStep
 * increments step and sets the text from a localized key for steps 1 to 3.
 */
using UnityEngine;

public class TutorialQuests : TutorialBase
{
    public GameObject[] gameObjectsCovers;
    public GameObject gameObjectTutorial;
    public BoxCollider boxColliderTutorialText;
    public UILabel labelTutorialText;
    public int step;
    public UIWidget[] firstQuestWidgets;
    public Transform transformHand;

    public void enableTutorial()
    {
        foreach (GameObject gameObject in gameObjectsCovers)
        {
            gameObject.SetActive(true);
        }

        gameObjectTutorial.SetActive(true);
    }

    public override void nextStep()
    {
        step++;

        string locale = string.Empty;

        if (step == 1)
        {
            locale = "tutorial_25";
        }
        else if (step == 2)
        {
            locale = "tutorial_26";
        }
        else if (step == 3)
        {
            // The last step turns off the text's collider, points the hand 80 right and 30 up in
            // local units from the first quest widget, and raises the quest widgets above the
            // cover.
            locale = "tutorial_27";
            boxColliderTutorialText.enabled = false;
            transformHand.position = firstQuestWidgets[0].transform.position;
            transformHand.localPosition += new Vector3(80.0f, 30.0f, 0.0f);

            setDefaultDepthWidgets(firstQuestWidgets);

            widgetsOverCover(firstQuestWidgets);
        }

        labelTutorialText.text = Singleton<LocaleManager>.Instance.getString(locale);
    }
}
