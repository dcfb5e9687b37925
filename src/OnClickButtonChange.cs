/*
 * Switches from one panel to another and drives two tutorial steps. close optionally shows
 * nextGameObject, advances the tutorial state if a tutorial is attached, and hides
 * currentGameObject last.
 */
using UnityEngine;
using System.Collections;

public class OnClickButtonChange : ClosePopUp
{
    public ButtonAnimation scriptButtonAnimation;
    public bool isScrollViewLegend;
    public GameObject nextGameObject;
    public GameObject currentGameObject;
    public Tutorial scriptTutorial;
    public GameObject gameObjectPausedGame;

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
        // For the legend scroll view, the target is chosen at close time: the paused-game panel if
        // the game is paused, otherwise nothing, so closing the legend during play only hides it.
        if (isScrollViewLegend)
        {
            if (Time.timeScale == 0.0f)
            {
                nextGameObject = gameObjectPausedGame;
            }
            else
            {
                nextGameObject = null;
            }
        }

        if (nextGameObject != null)
        {
            nextGameObject.SetActive(true);
        }

        if (scriptTutorial != null)
        {
            // Each close moves the tutorial on one state: from viewing a runemal's information to
            // clicking the box for the legend, and from there to Havok's speaker text.
            if (scriptTutorial.stateTutorial == Tutorial.StatesTutorial.hasToClickRunemalImageToSeeRunemalInformation)
            {
                scriptTutorial.stateTutorial = Tutorial.StatesTutorial.hasToClickBoxToSeeLegend;
                scriptTutorial.hasToClickBoxToSeeLegend();
            }
            else if (scriptTutorial.stateTutorial == Tutorial.StatesTutorial.hasToClickBoxToSeeLegend)
            {
                scriptTutorial.stateTutorial = Tutorial.StatesTutorial.hasToClickTutorialTextSecondHavokSecondQuest;
                scriptTutorial.hasToClickTutorialTextSpeaker("Havok", "tutorial_32");
            }
        }

        currentGameObject.SetActive(false);
    }
}
