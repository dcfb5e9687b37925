/*
 * Map tutorial with two modes chosen in Awake. During the first-combat stage it greys the zone
 * texture, hides the zone button and new-quest animation, and shows covers with a text that
 * nextStep walks through. The third step fades in the tutorial zone image, lifts the first-zone
 * widgets above the cover and points the hand at them. Otherwise, if the after-story pop-up flag
 * is 1, it shows covers, a dimmed map cover and a story text. The next nextStep hides them and
 * clears the flag, so that pop-up shows once.
 */
using UnityEngine;
using System.Collections;

public class TutorialMap : TutorialBase
{
    public GameObject[] gameObjectsCovers;
    public UITexture textureCoverMap;
    public GameObject gameObjectTutorial;
    public BoxCollider boxColliderTutorialText;
    public UILabel labelTutorialText;
    public int step;
    public UIWidget[] firstZoneWidgets;
    public Transform transformHand;
    public GameObject gameObjectButton;
    public GameObject gameObjectAnimationExistNewQuest;
    public UITexture textureZone;
    public Shader grey;
    public Shader color;
    public UITexture textureZoneTutorial;

    private void Awake()
    {
        if (Singleton<User>.Instance.Tutorial_step == User.Tutorial_step_enum.FIRST_COMBAT)
        {
            labelTutorialText.text = Singleton<LocaleManager>.Instance.getString("tutorial_20");

            // Set now so the image is in place before animationMap fades it in.
            Singleton<ResourceManager>.Instance.setImage(textureZoneTutorial, "map/world_01_beach.bytes");
 
            textureZone.shader = grey;

            gameObjectButton.SetActive(false);
            gameObjectAnimationExistNewQuest.SetActive(false);

            foreach (GameObject gameObject in gameObjectsCovers)
            {
                gameObject.SetActive(true);
            }

            gameObjectTutorial.SetActive(true);
        }
        else if (TutorialPlayerPrefs.getShowPopUpAfterFinishStory() == 1)
        {
            textureCoverMap.alpha = 0.7f;
            labelTutorialText.text = Singleton<LocaleManager>.Instance.getString("story_5_15");

            foreach (GameObject gameObject in gameObjectsCovers)
            {
                gameObject.SetActive(true);
            }

            textureCoverMap.gameObject.SetActive(true);
            gameObjectTutorial.SetActive(true);
        }
    }

    public override void nextStep()
    {
        // The flag is checked before the step counter, so while it is 1 a call closes the pop-up
        // and leaves step unchanged.
        if (TutorialPlayerPrefs.getShowPopUpAfterFinishStory() == 1)
        {
            foreach (GameObject gameObject in gameObjectsCovers)
            {
                gameObject.SetActive(false);
            }

            gameObjectTutorial.SetActive(false);
            TutorialPlayerPrefs.setShowPopUpAfterFinishStory(0);
        }
        else
        {
            step++;

            if (step == 1)
            {
                labelTutorialText.text = Singleton<LocaleManager>.Instance.getString("tutorial_21");
            }
            else if (step == 2)
            {
                labelTutorialText.text = Singleton<LocaleManager>.Instance.getString("tutorial_22");
            }
            else if (step == 3)
            {
                // From step 3 the text's collider is off and the text shows its last message; the
                // remaining work runs in animationMap.
                boxColliderTutorialText.enabled = false;
                labelTutorialText.text = Singleton<LocaleManager>.Instance.getString("tutorial_23");

                StartCoroutine(animationMap());
            }
        }
    }

    private IEnumerator animationMap()
    {
        transformHand.gameObject.SetActive(false);

        setDefaultDepthWidgets(firstZoneWidgets);

        widgetsOverCover(firstZoneWidgets);

        while (textureZoneTutorial.alpha < 1.0f)
        {
            // Alpha rises by 1.5 per second of scaled time, so from 0 the fade takes about 0.67 s
            // and makes no progress while timeScale is 0.
            textureZoneTutorial.alpha = Mathf.MoveTowards(textureZoneTutorial.alpha, 1.0f, 1.5f * Time.deltaTime);
            yield return null;
        }

        gameObjectButton.SetActive(true);
        gameObjectAnimationExistNewQuest.SetActive(true);

        // The button, the quest animation and the hand appear only after the fade; the hand sits
        // 28 right and 43 up in local units from the second zone widget.
        transformHand.position = firstZoneWidgets[1].transform.position;
        transformHand.localPosition += new Vector3(28.0f, 43.0f, 0.0f);
        transformHand.gameObject.SetActive(true);
    }
}
