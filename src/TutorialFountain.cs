/*
 * Fountain offer tutorial, started from Awake during the first-offer stage. Each nextStep
 * increments step first and then runs that step, so a step starting at -1 shows the text first.
 * Steps 0 to 4 show the text, point the hand at the raised first offer, restore the widgets and
 * hide the text, then show and hide the runemal information card. Later calls change nothing.
 */
using UnityEngine;

public class TutorialFountain : TutorialBase
{
    public GameObject gameObjectTutorial;
    public GameObject gameObjectTutorialRunemalInformationCard;
    public int step;
    public BoxCollider boxColliderTutorialText;
    public UILabel labelTutorialText;
    public UIWidget[] offerWidgets;
    public Transform transformHand;
    public UserInformation scriptUserInformation;

    private void Awake()
    {
        if (Singleton<User>.Instance.Tutorial_step == User.Tutorial_step_enum.FIRST_OFFER)
        {
            nextStep();
        }
    }

    public override void nextStep()
    {
        step++;

        if (step == 0)
        {
            labelTutorialText.text = Singleton<LocaleManager>.Instance.getString("tutorial_39");
            gameObjectTutorial.SetActive(true);
        }
        else if (step == 1)
        {
            labelTutorialText.text = Singleton<LocaleManager>.Instance.getString("tutorial_40");
            boxColliderTutorialText.enabled = false;
            transformHand.position = offerWidgets[0].transform.position;
            // The hand sits 30 local units to the right of the first offer widget.
            transformHand.localPosition += new Vector3(30.0f, 0.0f, 0.0f);
            boxColliderTutorialText.transform.localPosition = new Vector3(0.0f, 130.0f, 0.0f);

            setDefaultDepthWidgets(offerWidgets);

            widgetsOverCover(offerWidgets);


            // Adds the offer's crystal cost to the user's balance, then redraws
            // scriptUserInformation.
            Singleton<User>.Instance.Crystals += Singleton<User>.Instance.Cost_offer_fountain;
            scriptUserInformation.setUserInformation(false);
        }
        else if (step == 2)
        {
            // Relies on step 1 having saved the default depths of offerWidgets.
            widgetsDefaultDepth();

            gameObjectTutorial.SetActive(false);
        }
        else if (step == 3)
        {
            gameObjectTutorialRunemalInformationCard.SetActive(true);
        }
        else if (step == 4)
        {
            gameObjectTutorialRunemalInformationCard.SetActive(false);
        }
    }
}
