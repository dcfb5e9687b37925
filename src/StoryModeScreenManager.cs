/*
 * Runs a step-driven comic story with six chapters. Awake picks the chapter from the user's story
 * progress, loads its images, and either starts the story or leaves a lobby showing the combat
 * requirements. Each full-display click calls updateStep. That method either loads a scene for the
 * current (chapter, step) pair, or increments the static step and then redraws the background,
 * image and speaker before typing the localized line. In chapter 0, step 6 hands clicks over to
 * three runemal choice colliders until a choice is confirmed. The static step and chosen index
 * outlive this object and are read by the click-handler classes.
 */
#region Namespaces

using System.Collections;
using UnityEngine;

#endregion Namespaces

public class StoryModeScreenManager : MonoBehaviour {

    #region Inspector | Public variables

    // Step = 2
    public UITexture textureImageQuest0Step2;
    // Step = 3
    public UITexture textureImageQuest0Step3;
    // Step = 4
    public UITexture[] texturesImagesQuest0Step4Colors;
    /// <summary>
    /// Choice colliders that disableBoxColliderAllDisplayAndEnableChooseRunemal turns on when
    /// chapter 0 reaches step 6.
    /// </summary>
    public BoxCollider[] boxCollidersChooseRunemalStep4;
    // Step = 5
    public UITexture[] textureImagesQuest0Step5;
    // Step = 6
    public UITexture[] textureImagesQuest0Step6;
    // Step = 9
    public UITexture[] textureImagesQuest0Step9;

    public UITexture textureImageQuest3;
    [Space(10)]

    public UILabel labelTittle;
    public UILabel labelDescription;
    public UILabel labelCost;
    public Transform transformTitle;
    public Transform transformMarco;
    public GameObject gameObjectDescription;
    public GameObject gameObjectButtonsLoadLevel;
    public GameObject gameObjectButtonStart;
    public GameObject gameObjectCost;
    public GameObject gameObjectUserInformation;
    public BoxCollider boxColliderAllDisplay;
    public GameObject gameObjectText;
    public GameObject gameObjectBorders;

    /// <summary>
    /// Chapter number, normally 0 to 5. It picks which step tables apply and forms part of the
    /// localization key story_{storyIndex}_{step}.
    /// </summary>
    public int storyIndex;
    /// <summary>
    /// Full text of the current step. The click handlers compare its length with the label to tell
    /// whether typing has finished.
    /// </summary>
    public string currentText;

    public UITexture textureBackground;

    public Transform transformSpeaker;
    public UITexture textureSpeaker;
    public UILabel labelText;

    public GameObject choosedRunemal;
    public UITexture textureChoosedRunemal;
    public GameObject continueButton;

    public SetEnabledButton scriptSetEnabledButtonStartStory;

    public UITexture textureBlackBeginLastStory;

    #endregion Inspector | Public variables

    #region Public static variables

    /// <summary>
    /// Current story step, shared statically. A value of -1 means no step has been shown yet;
    /// loadLevel resets it to -1 before leaving the scene.
    /// </summary>
    public static int step = -1;
    /// <summary>
    /// Chosen runemal: 0 red, 1 green, 2 blue, and -1 while nothing is chosen. It is read by the
    /// step 7 and 8 images and sent to the server.
    /// </summary>
    public static int indexChoosedRunemal = -1;

    #endregion Public static variables

    #region Private variables

    /// <summary>
    /// Base name of the portrait image currently loaded, so that showSpeaker reloads the texture
    /// only when the speaker changes.
    /// </summary>
    private string nameSpeaker = string.Empty;

    #endregion Private variables

    #region MonoBehaviour

    private void Awake() {
        // This must run first, because the server registration, labels, images and autostart below
        // all read storyIndex.
        setStoryIndex();

        // Because step is static, a value other than -1 here means a story step is already in
        // progress. Only then does the server API get a reference to this manager.
        if (step != -1) {
            Singleton<Server_api>.Instance.scriptStoryModeScreenManager = this;
        } else {
            Singleton<Server_api>.Instance.scriptStoryModeScreenManager = null;
        }
        setCanStartStory();

        labelTittle.text = Singleton<LocaleManager>.Instance.getString("button_35") + " " + (storyIndex + 1);
        if (storyIndex > 0) {
            // Initial background only. Once the story starts, showBackground replaces it at every
            // step.
            Singleton<ResourceManager>.Instance.setImage(textureBackground, "Story/comicBG3.bytes");
        } else {
            Singleton<ResourceManager>.Instance.setImage(textureBackground, "Story/background01.bytes");
        }
        if (storyIndex == 0) {
            // Chapter 0 preloads its fixed images. textureImagesQuest0Step5[1] and
            // textureImagesQuest0Step6[1] are left empty, because their image depends on the
            // runemal chosen at step 6.
            Singleton<ResourceManager>.Instance.setImage(textureImageQuest0Step2, "Story/0.bytes");
            Singleton<ResourceManager>.Instance.setImage(textureImageQuest0Step3, "Story/1.bytes");

            Singleton<ResourceManager>.Instance.setImage(texturesImagesQuest0Step4Colors[0], "Story/red.bytes");
            Singleton<ResourceManager>.Instance.setImage(texturesImagesQuest0Step4Colors[1], "Story/green.bytes");
            Singleton<ResourceManager>.Instance.setImage(texturesImagesQuest0Step4Colors[2], "Story/blue.bytes");

            Singleton<ResourceManager>.Instance.setImage(textureImagesQuest0Step5[0], "Story/mainchar01.bytes");

            Singleton<ResourceManager>.Instance.setImage(textureImagesQuest0Step6[0], "Story/mainchar02.bytes");

            Singleton<ResourceManager>.Instance.setImage(textureImagesQuest0Step6[2], "Story/iguana.bytes");

            Singleton<ResourceManager>.Instance.setImage(textureImagesQuest0Step9[0], "Story/mainchar03.bytes");

            Singleton<ResourceManager>.Instance.setImage(textureImagesQuest0Step9[1], "Story/daeva.bytes");

            Singleton<ResourceManager>.Instance.setImage(textureImagesQuest0Step9[2], "Story/master.bytes");
        } else if (storyIndex == 2) {
            Singleton<ResourceManager>.Instance.setImage(textureImageQuest3, "Story/silohuettes.bytes");
        }

        // Chapter 0, or any step already in progress, starts the story at once. Otherwise the
        // lobby with the description and start button stays visible.
        if (storyIndex == 0 || step > -1) {
            startStory();
        }
    }

    #endregion MonoBehaviour

    #region Private methods

    /// <summary>
    /// With no step in progress, Story_mode_step is bucketed into chapters: 0 gives 0, 1–4 give 1,
    /// 5–7 give 2, 8–10 give 3, 11–13 give 4, and above 13 gives 5. For example, 6 gives chapter 2.
    /// A negative value leaves storyIndex as set in the inspector.
    /// </summary>
    private void setStoryIndex() {
        if (step == -1) {
            if (Singleton<User>.Instance.Story_mode_step == 0) {
                storyIndex = 0;
            } else if (Singleton<User>.Instance.Story_mode_step > 0 && Singleton<User>.Instance.Story_mode_step <= 4) {
                storyIndex = 1;
            } else if (Singleton<User>.Instance.Story_mode_step > 4 && Singleton<User>.Instance.Story_mode_step <= 7) {
                storyIndex = 2;
            } else if (Singleton<User>.Instance.Story_mode_step > 7 && Singleton<User>.Instance.Story_mode_step <= 10) {
                storyIndex = 3;
            } else if (Singleton<User>.Instance.Story_mode_step > 10 && Singleton<User>.Instance.Story_mode_step <= 13) {
                storyIndex = 4;
            } else if (Singleton<User>.Instance.Story_mode_step > 13) {
                storyIndex = 5;
            }
        } else {
            // With a step in progress, only exact values are mapped (1, 5, 8, 11, 14, 16 to
            // chapters 0 to 5). Any other value is copied straight into storyIndex, so 3 would
            // give chapter 3.
            if (Singleton<User>.Instance.Story_mode_step == 1) {
                storyIndex = 0;
            } else if (Singleton<User>.Instance.Story_mode_step == 5) {
                storyIndex = 1;
            } else if (Singleton<User>.Instance.Story_mode_step == 8) {
                storyIndex = 2;
            } else if (Singleton<User>.Instance.Story_mode_step == 11) {
                storyIndex = 3;
            } else if (Singleton<User>.Instance.Story_mode_step == 14) {
                storyIndex = 4;
            } else if (Singleton<User>.Instance.Story_mode_step == 16) {
                storyIndex = 5;
            } else {
                storyIndex = Singleton<User>.Instance.Story_mode_step;
            }
        }
    }

    #endregion Private methods

    #region Public methods

    /// <summary>
    /// A combat can start only when Story_mode_step is exactly 4, 7, 10, 13 or 15. This method sets
    /// the cost display, the start button's enabled state and the description text from that flag,
    /// the team, the energy and the tutorial offer state.
    /// </summary>
    public void setCanStartStory() {
        bool canStartCombat = false;
        if (Singleton<User>.Instance.Story_mode_step == 4) {
            canStartCombat = true;
        } else if (Singleton<User>.Instance.Story_mode_step == 7) {
            canStartCombat = true;
        } else if (Singleton<User>.Instance.Story_mode_step == 10) {
            canStartCombat = true;
        } else if (Singleton<User>.Instance.Story_mode_step == 13) {
            canStartCombat = true;
        } else if (Singleton<User>.Instance.Story_mode_step == 15) {
            canStartCombat = true;
        }

        // The cost shown is always the energy requirement of the first quest in Array_quests.
        // Chapter 0 never shows a cost or a start button.
        if (storyIndex != 0 && canStartCombat) {
            labelCost.text = Singleton<Quests>.Instance.Array_quests[0].Requirements.Energy.ToString();
        } else {
            gameObjectCost.SetActive(false);
            gameObjectButtonStart.SetActive(false);
        }

        bool madePreviousOffer = true;
        // Chapter 3 is locked until the tutorial has passed the first offer.
        if (storyIndex == 3 && Singleton<User>.Instance.Tutorial_step < User.Tutorial_step_enum.FIRST_OFFER_DONE) {
            madePreviousOffer = false;
        }

        // A team is unusable if it is empty or if any member has 0 HP.
        bool wrongUserTeam = Singleton<User>.Instance.Team.Count == 0 || Singleton<User>.Instance.Team.Exists(x => x.Hp == 0);
        bool hasEnoughEnergy = false;
        // Energy is only compared when a combat could actually start outside chapter 0. Otherwise
        // it stays false, which does not matter for the description unless canStartCombat is true.
        if (canStartCombat && !wrongUserTeam && storyIndex != 0) {
            hasEnoughEnergy = (Singleton<User>.Instance.Energy >= Singleton<Quests>.Instance.Array_quests[0].Requirements.Energy);
        }

        // The button's state does not depend on energy. Energy only changes which description key
        // is shown.
        if (canStartCombat && !wrongUserTeam && madePreviousOffer) {
            scriptSetEnabledButtonStartStory.enable();
        } else {
            scriptSetEnabledButtonStartStory.disable();
        }

        labelDescription.text = Singleton<LocaleManager>.Instance.getString(getKeyDescriptionText(canStartCombat, hasEnoughEnergy, wrongUserTeam, madePreviousOffer));
    }

    /// <summary>
    /// The checks run in priority order: missing offer, then no combat available, then bad team,
    /// then low energy, then the chapter's story intro. For example, a playable chapter 2 with a
    /// healthy team but too little energy gives "req_quest_1".
    /// </summary>
    private string getKeyDescriptionText(bool canStartStory, bool hasEnoughEnergy, bool wrongTeam, bool madeOfferPreviosly) {
        if (!madeOfferPreviosly) {
            return "tutorial_42";
        }
        if (!canStartStory) {
            return getKeyDescriptionTextAux(canStartStory);
        }
        if (wrongTeam) {
            return "req_quest_0";
        }
        if (!hasEnoughEnergy) {
            return "req_quest_1";
        }
        return getKeyDescriptionTextAux(canStartStory);
    }

    /// <summary>
    /// For chapters 1 to 5, returns either the chapter's intro key or its requirement key. Any
    /// other chapter falls through to the fixed string at the end.
    /// </summary>
    private string getKeyDescriptionTextAux(bool canStartStory) {
        if (storyIndex == 1) {
            if (canStartStory) {
                return "story_1_0";
            } else {
                return "req_quest_2";
            }
        } else if (storyIndex == 2) {
            if (canStartStory) {
                return "story_2_0";
            } else {
                return "req_quest_3";
            }
        } else if (storyIndex == 3) {
            if (canStartStory) {
                return "story_3_0";
            } else {
                return "req_quest_4";
            }
        } else if (storyIndex == 4) {
            if (canStartStory) {
                return "story_4_0";
            } else {
                return "req_quest_5";
            }
        } else if (storyIndex == 5) {
            if (canStartStory) {
                return "story_5_0";
            } else {
                return "req_quest_6";
            }
        }

        return " aa";
    }

    /// <summary>
    /// Moves the title and frame up, hides every lobby widget and enables the full-display click.
    /// It then calls updateStep to show the first step.
    /// </summary>
    public void startStory() {
        transformTitle.localPosition = new Vector3(-1.5f, 215f, 0f);
        transformMarco.localPosition = new Vector3(2.5f, 195f, 0f);
        gameObjectDescription.SetActive(false);
        gameObjectButtonsLoadLevel.SetActive(false);
        gameObjectButtonStart.SetActive(false);
        gameObjectCost.SetActive(false);
        gameObjectUserInformation.SetActive(false);
        gameObjectBorders.SetActive(false);

        boxColliderAllDisplay.enabled = true;
        gameObjectText.SetActive(true);

        updateStep();
    }

    public void updateStep() {
        // Leaving step 9 of chapter 5 shows the black overlay and fades it out over about a third
        // of a second.
        if (storyIndex == 5 && step == 9) {
            textureBlackBeginLastStory.gameObject.SetActive(true);
            StartCoroutine(disappearImage(textureBlackBeginLastStory));
        }

        // The scene check uses the step that is still on screen, so the click after the last
        // displayed step is what leaves the scene. For example, in chapter 1 the click after step
        // 3 starts combat.
        string nameSceneToLoad = getNameSceneToLoad();
        if (nameSceneToLoad.Length == 0) {
            // Chapters other than 0 skip step 0, since -1 is incremented twice to 1. Chapter 0
            // starts at step 0, which shows the map background.
            if (storyIndex != 0 && step == -1) {
                step++;
            }

            step++;
            showBackground();
            showImage();
            showSpeaker();
            StartCoroutine(typeText());
        } else {
            loadLevel(nameSceneToLoad);
        }
    }

    public void loadLevel(string levelName) {
        // Resetting step first means a later Awake treats the story as not started and uses the
        // range mapping in setStoryIndex.
        step = -1;
        if (levelName == "Combat") {
            StartCoroutine(startQuestAndLoadScene(levelName));
        } else {
            Singleton<Server_api>.Instance.cargaScena(levelName);
        }
    }

    private IEnumerator startQuestAndLoadScene(string nameSceneToLoad) {
        // Chapter 0 starts a fixed quest (id 0, zone 1). Other chapters use the id and zone of the
        // first quest in Array_quests. The scene loads only after the server coroutine finishes.
        if (storyIndex == 0) {
            yield return StartCoroutine(Singleton<Server_api>.Instance.start_quest(0, 1, false));
        } else {
            Quest quest = Singleton<Quests>.Instance.Array_quests[0];
            yield return StartCoroutine(Singleton<Server_api>.Instance.start_quest(quest.Id, quest.Zone, false));
        }
        Singleton<Server_api>.Instance.cargaScena(nameSceneToLoad);
    }

    private string getNameSceneToLoad() {
        // Transition table of (chapter, step) pairs. An empty result means the story continues.
        // Chapter 0 goes to Map directly, so it does not write the end-of-story preferences.
        if (storyIndex == 0 && step == 10) {
            return "Combat";
        } else if (storyIndex == 0 && step == 22) {
            return "Map";
        }

        // QUEST 1
        if (storyIndex == 1 && step == 3) {
            return "Combat";
        } else if (storyIndex == 1 && step == 7) {
            return getNameSceneToLoadEndOfStory();
        }

        // QUEST 2
        else if (storyIndex == 2 && step == 9) {
            return "Combat";
        } else if (storyIndex == 2 && step == 18) {
            return getNameSceneToLoadEndOfStory();
        }

        // QUEST 3
        else if (storyIndex == 3 && step == 2) {
            return "Combat";
        } else if (storyIndex == 3 && step == 12) {
            return getNameSceneToLoadEndOfStory();
        }

        // QUEST 4
        else if (storyIndex == 4 && step == 5) {
            return "Combat";
        } else if (storyIndex == 4 && step == 14) {
            return getNameSceneToLoadEndOfStory();
        }

        // QUEST 5
        else if (storyIndex == 5 && step == 8) {
            return "Combat";
        } else if (storyIndex == 5 && step == 14) {
            return getNameSceneToLoadEndOfStory();
        }

        return string.Empty;
    }

    /// <summary>
    /// This is called only on a chapter's final step, and it writes preferences as a side effect.
    /// Chapters 1–4 unlock zone storyIndex + 1 (chapter 2 unlocks zone 3), and chapter 5 flags the
    /// end pop-up. The result is always "Map".
    /// </summary>
    public string getNameSceneToLoadEndOfStory() {
        if (storyIndex >= 1 && storyIndex <= 4) {
            TutorialPlayerPrefs.setNewZone(storyIndex + 1);
        } else if (storyIndex == 5) {
            TutorialPlayerPrefs.setShowPopUpAfterFinishStory(1);
        }

        return "Map";
    }

    private void showBackground() {
        string nameImage = getNameBackgroundStep();
        // An empty name hides the background by setting alpha to 0 instead of loading an image.
        if (nameImage.Length > 0) {
            textureBackground.alpha = 1f;
            Singleton<ResourceManager>.Instance.setImage(textureBackground, "Story/" + nameImage + ".bytes");
        } else {
            textureBackground.alpha = 0f;
        }
    }

    private string getNameBackgroundStep() {
        if (storyIndex == 0) {
            if (step == 0) {
                return "mapa_story";
            } else if (step == 1 || step == 2 || step == 3 || step == 4 || step == 7) {
                return "background01";
            } else if (step == 5 || step == 6) {
                return "background02";
            } else {
                return "background03";
            }
        } else if (storyIndex == 1) {
            return "comicBG3";
        } else if (storyIndex == 2) {
            return "comicBG2";
        } else if (storyIndex == 3) {
            return "comicBG3";
        } else if (storyIndex == 4) {
            return "comicBG3";
        } else {
            // Chapter 5, or any index above 4, uses comicBG3 before step 10 and comicEnd from step
            // 13. Steps 10–12 return empty, so the background is hidden.
            if (step < 10) {
                return "comicBG3";
            } else if (step >= 13) {
                return "comicEnd";
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Only chapters 0 and 2 have per-step images. Each branch hides the previous group before
    /// showing the next, so each step shows only its own group.
    /// </summary>
    private void showImage() {
        if (storyIndex == 0) {
            if (step == 2) {
                StartCoroutine(appearImage(textureImageQuest0Step2));
            } else if (step == 3) {
                textureImageQuest0Step2.gameObject.SetActive(false);
                StartCoroutine(appearImage(textureImageQuest0Step3));
            } else if (step == 5) {
                textureImageQuest0Step3.gameObject.SetActive(false);
                foreach (UITexture textureIamgeQuest0Step4Color in texturesImagesQuest0Step4Colors) {
                    textureIamgeQuest0Step4Color.gameObject.SetActive(true);
                    textureIamgeQuest0Step4Color.gameObject.GetComponent<Animation>().Play();
                }
            } else if (step == 7) {
                // Hides the choice panel and fills the left-facing picture of the chosen runemal
                // with a size and position for each colour. If the index is still -1, the picture
                // keeps whatever it had.
                choosedRunemal.transform.parent.gameObject.SetActive(false);

                if (indexChoosedRunemal == 0) {
                    Singleton<ResourceManager>.Instance.setImage(textureImagesQuest0Step5[1], "Story/redleft.bytes");
                    textureImagesQuest0Step5[1].width = 100;
                    textureImagesQuest0Step5[1].height = 56;
                    textureImagesQuest0Step5[1].transform.localPosition = new Vector3(55f, -40f, 0f);
                } else if (indexChoosedRunemal == 1) {
                    Singleton<ResourceManager>.Instance.setImage(textureImagesQuest0Step5[1], "Story/greenleft.bytes");
                    textureImagesQuest0Step5[1].width = 73;
                    textureImagesQuest0Step5[1].height = 78;
                    textureImagesQuest0Step5[1].transform.localPosition = new Vector3(67.7f, -31.3f, 0f);
                } else if (indexChoosedRunemal == 2) {
                    Singleton<ResourceManager>.Instance.setImage(textureImagesQuest0Step5[1], "Story/blueleft.bytes");
                    textureImagesQuest0Step5[1].width = 100;
                    textureImagesQuest0Step5[1].height = 79;
                    textureImagesQuest0Step5[1].transform.localPosition = new Vector3(55f, -40f, 0f);
                }

                textureImagesQuest0Step5[0].transform.parent.gameObject.SetActive(true);
            } else if (step == 8) {
                // The step 8 group shows the same chosen runemal at a smaller size. Its position
                // is not changed here.
                textureImagesQuest0Step5[0].transform.parent.gameObject.SetActive(false);

                if (indexChoosedRunemal == 0) {
                    Singleton<ResourceManager>.Instance.setImage(textureImagesQuest0Step6[1], "Story/redleft.bytes");
                    textureImagesQuest0Step6[1].width = 70;
                    textureImagesQuest0Step6[1].height = 39;
                } else if (indexChoosedRunemal == 1) {
                    Singleton<ResourceManager>.Instance.setImage(textureImagesQuest0Step6[1], "Story/greenleft.bytes");
                    textureImagesQuest0Step6[1].width = 69;
                    textureImagesQuest0Step6[1].height = 74;
                } else if (indexChoosedRunemal == 2) {
                    Singleton<ResourceManager>.Instance.setImage(textureImagesQuest0Step6[1], "Story/blueleft.bytes");
                    textureImagesQuest0Step6[1].width = 70;
                    textureImagesQuest0Step6[1].height = 56;
                }

                textureImagesQuest0Step6[0].transform.parent.gameObject.SetActive(true);
            } else if (step == 9) {
                // Fades in the iguana image that Awake preloaded into slot 2.
                StartCoroutine(appearImage(textureImagesQuest0Step6[2]));
            } else if (step == 12) {
                textureImagesQuest0Step6[0].transform.parent.gameObject.SetActive(false);
                textureImagesQuest0Step9[0].transform.parent.gameObject.SetActive(true);
            } else if (step == 14) {
                textureImagesQuest0Step9[0].transform.parent.gameObject.SetActive(false);
            }
        } else if (storyIndex == 2) {
            if (step == 7) {
                StartCoroutine(appearImage(textureImageQuest3));
            } else if (step == 11) {
                // Sets full opacity directly, with no fade.
                textureImageQuest3.alpha = 1f;
            } else if (step == 13) {
                StartCoroutine(disappearImage(textureImageQuest3));
            }
        }
    }

    private void showSpeaker() {
        // The portrait is hidden first, so any step without a speaker, or without a matching alpha
        // branch, shows no portrait.
        textureSpeaker.alpha = 0f;
        string nameSpeaker = getNameSpeakerStep();

        if (nameSpeaker.Length > 0) {
            // The local nameSpeaker shadows the field, and this. compares them. The texture is
            // reloaded only when the speaker image changes.
            if (this.nameSpeaker != nameSpeaker) {
                this.nameSpeaker = nameSpeaker;
                Singleton<ResourceManager>.Instance.setImage(textureSpeaker, "Story/" + this.nameSpeaker + ".bytes");
            }
            if (storyIndex == 0) {
                if (step == 12) {
                    textureSpeaker.alpha = 0f;
                } else if (step == 13) {
                    textureSpeaker.alpha = 0f;
                } else {
                    textureSpeaker.alpha = 1f;
                }
            } else if (storyIndex == 5) {
                // In chapter 5, steps 3 and 11 fade the portrait in from 0, and step 10 hides it.
                // Steps 13 and 14 match no branch, so their portrait stays hidden even though they
                // have a speaker.
                if (step == 3) {
                    StartCoroutine(appearImage(textureSpeaker));
                } else if (step == 10) {
                    textureSpeaker.alpha = 0f;
                } else if (step == 11) {
                    StartCoroutine(appearImage(textureSpeaker));
                } else if (step < 13) {
                    textureSpeaker.alpha = 1f;
                }
            } else {
                textureSpeaker.alpha = 1f;
            }
        }
    }

    /// <summary>
    /// Returns the portrait image name for the current step. Through getNameSpeaker it also sets
    /// the text colour and the portrait layout. With no speaker, the text is reset to white.
    /// </summary>
    private string getNameSpeakerStep() {
        if (storyIndex == 0) {
            if (step == 11) {
                return getNameSpeaker("Havok");
            } else if (step == 12) {
                return getNameSpeaker("Havok");
            } else if (step == 13) {
                return getNameSpeaker("Bright");
            } else if (step == 14) {
                return getNameSpeaker("Havok");
            } else if (step == 15) {
                return getNameSpeaker("Bright");
            } else if (step == 16) {
                return getNameSpeaker("Havok");
            } else if (step == 17) {
                return getNameSpeaker("Bright");
            } else if (step == 18) {
                return getNameSpeaker("Havok");
            } else if (step == 19) {
                return getNameSpeaker("Bright");
            } else if (step == 20) {
                return getNameSpeaker("Havok");
            } else if (step == 21) {
                return getNameSpeaker("Bright");
            } else if (step == 22) {
                return getNameSpeaker("Havok");
            }
        } else if (storyIndex == 1) {
            if (step == 1) {
                return getNameSpeaker("Bright");
            } else if (step == 2) {
                return getNameSpeaker("Havok");
            } else if (step == 3) {
                return getNameSpeaker("Bright");
            } else if (step == 4) {
                return getNameSpeaker("Havok");
            } else if (step == 5) {
                return getNameSpeaker("Havok");
            } else if (step == 6) {
                return getNameSpeaker("Bright");
            } else if (step == 7) {
                return getNameSpeaker("Havok");
            }
        } else if (storyIndex == 2) {
            // Step 14 appears in both the Bright and HavokHurt lists. Because the Bright test
            // comes first, it resolves to Bright.
            if (step == 2 || step == 4 || step == 14 || step == 16) {
                return getNameSpeaker("Bright");
            } else if (step == 6 || step == 8 || step == 10 || step == 12) {
                return getNameSpeaker("BrightAngry");
            } else if (step == 3 || step == 5 || step == 14 || step == 15 || step == 17 || step == 18) {
                return getNameSpeaker("HavokHurt");
            } else if (step == 7 || step == 9 || step == 11) {
                return getNameSpeaker("Hunters");
            }
        } else if (storyIndex == 3) {
            if (step == 1 || step == 5 || step == 7) {
                return getNameSpeaker("Bright");
            } else if (step == 2 || step == 3 || step == 4 || step == 6 || step == 8 || step == 9 || step == 10) {
                return getNameSpeaker("Havok");
            }
        } else if (storyIndex == 4) {
            if (step == 2 || step == 8 || step == 11 || step == 13) {
                return getNameSpeaker("Bright");
            } else if (step == 4) {
                return getNameSpeaker("BrightAngry");
            } else if (step == 1 || step == 6 || step == 9 || step == 10 || step == 12 || step == 14) {
                return getNameSpeaker("Havok");
            } else if (step == 3 || step == 5) {
                return getNameSpeaker("Hunters");
            }
        } else if (storyIndex == 5) {
            if (step == 1 || step == 5 || step == 10 || step == 11 || step == 12 || step == 13 || step == 14) {
                return getNameSpeaker("Bright");
            } else if (step == 7) {
                return getNameSpeaker("BrightAngry");
            } else if (step == 2) {
                return getNameSpeaker("Havok");
            } else if (step == 3 || step == 4 || step == 6 || step == 8 || step == 9) {
                return getNameSpeaker("HavokPower");
            }
        }

        labelText.color = Color.white;
        return string.Empty;
    }

    /// <summary>
    /// Maps a speaker to its portrait file name and sets the label colour, portrait size and
    /// position. The Havok and Hunters variants are mirrored with a negative x scale. An unknown
    /// name returns empty and changes nothing.
    /// </summary>
    private string getNameSpeaker(string speaker) {
        if (speaker == "Bright") {
            labelText.color = colorSpeakers("Bright");
            textureSpeaker.width = 151;
            textureSpeaker.height = 160;
            transformSpeaker.localPosition = new Vector3(78.3f, 6.7f, 0f);
            transformSpeaker.localScale = Vector3.one;
            return "pj01";
        } else if (speaker == "BrightAngry") {
            labelText.color = colorSpeakers("Bright");
            textureSpeaker.width = 145;
            textureSpeaker.height = 160;
            transformSpeaker.localPosition = new Vector3(81.37f, 7.3f, 0f);
            transformSpeaker.localScale = Vector3.one;
            return "portraitBrightAngry";
        } else if (speaker == "Havok") {
            labelText.color = colorSpeakers("Havok");
            textureSpeaker.width = 165;
            textureSpeaker.height = 160;
            transformSpeaker.localPosition = new Vector3(-72.5f, 7.5f, 0f);
            transformSpeaker.localScale = new Vector3(-1f, 1f, 1f);
            return "pj02";
        } else if (speaker == "HavokHurt") {
            labelText.color = colorSpeakers("Havok");
            textureSpeaker.width = 163;
            textureSpeaker.height = 150;
            transformSpeaker.localPosition = new Vector3(-73f, 2f, 0f);
            transformSpeaker.localScale = new Vector3(-1f, 1f, 1f);
            return "portraitHavokHurt";
        } else if (speaker == "HavokPower") {
            labelText.color = colorSpeakers("Havok");
            textureSpeaker.width = 266;
            textureSpeaker.height = 160;
            transformSpeaker.localPosition = new Vector3(-27f, 7.33f, 0f);
            transformSpeaker.localScale = new Vector3(-1f, 1f, 1f);
            return "portraitHavokPower";
        } else if (speaker == "Hunters") {
            labelText.color = colorSpeakers("Hunters");
            textureSpeaker.width = 254;
            textureSpeaker.height = 150;
            transformSpeaker.localPosition = new Vector3(7f, 2.6f, 0f);
            transformSpeaker.localScale = new Vector3(-1f, 1f, 1f);
            return "portraitHunters";
        } else {
            return string.Empty;
        }
    }

    private IEnumerator appearImage(UITexture texture) {
        // The step is captured at the start, so the fade stops as soon as the player advances.
        // Alpha is then set to 1 either way. At 3 units per second, a fade from 0 takes about 0.33
        // s.
        int currentStep = step;
        while (texture.alpha < 1f && currentStep == step) {
            texture.alpha = Mathf.MoveTowards(texture.alpha, 1f, 3f * Time.deltaTime);
            yield return null;
        }
        texture.alpha = 1f;
    }

    private IEnumerator disappearImage(UITexture texture) {
        // There is no step check, so the fade always runs down to alpha 0. It starts from the
        // current alpha, not from 1.
        while (texture.alpha > 0f) {
            texture.alpha = Mathf.MoveTowards(texture.alpha, 0f, 3f * Time.deltaTime);
            yield return null;
        }
    }

    private IEnumerator typeText() {
        bool typeSound1 = true;

        labelText.text = string.Empty;
        // Builds a key such as story_2_7 for chapter 2 step 7. The label is cleared first so that
        // the typing starts from the first character.
        currentText = Singleton<LocaleManager>.Instance.getString("story_" + storyIndex + "_" + step);

        char[] letters = currentText.ToCharArray();
        int index = labelText.text.Length;

        // Adds one character every 0.08 s and plays a sound each time. The length check lets a
        // click that fills the label end the loop on its next pass.
        while (labelText.text.Length < currentText.Length) {
            labelText.text += letters[index];
            index++;
            if (typeSound1) {
                Singleton<AudioManager>.Instance.playSFX("text_type");
                typeSound1 = false;
            } else {
                Singleton<AudioManager>.Instance.playSFX("text_type");
                typeSound1 = true;
            }
            yield return new WaitForSeconds(0.08f);
        }

        // STORY QUEST 1
        if (storyIndex == 0 && step == 6) {
            // Runs once the line is fully shown, whether it finished typing or a click completed
            // it. Turning the colliders on twice has no further effect.
            disableBoxColliderAllDisplayAndEnableChooseRunemal();
        }
    }

    // Story quest 1
    public void chooseRunemal(string nameColor) {
        // Colour names map to index 0, 1 or 2. The label shows the runemal's name, and the front
        // image gets its own size, anchor offsets and position. Green is mirrored.
        Singleton<AudioManager>.Instance.playSFX("click");
        if (nameColor == "Red") {
            indexChoosedRunemal = 0;
            labelText.text = "Shally" + "\n";
            Singleton<ResourceManager>.Instance.setImage(choosedRunemal.GetComponent<UITexture>(), "Story/redfront.bytes");
            textureChoosedRunemal.width = 124;
            textureChoosedRunemal.height = 129;
            textureChoosedRunemal.bottomAnchor.absolute = 5;
            textureChoosedRunemal.topAnchor.absolute = -16;
            // The absolute anchor offsets take effect only after the anchors are reset and
            // updated.
            textureChoosedRunemal.ResetAndUpdateAnchors();
            choosedRunemal.transform.localPosition = new Vector3(85f, -357f, 0f);
            choosedRunemal.transform.localScale = Vector3.one;
        } else if (nameColor == "Green") {
            indexChoosedRunemal = 1;
            labelText.text = "Fenndarell" + "\n";
            Singleton<ResourceManager>.Instance.setImage(choosedRunemal.GetComponent<UITexture>(), "Story/greenfront.bytes");
            textureChoosedRunemal.width = 130;
            textureChoosedRunemal.height = 132;
            textureChoosedRunemal.bottomAnchor.absolute = 10;
            textureChoosedRunemal.topAnchor.absolute = -8;
            textureChoosedRunemal.ResetAndUpdateAnchors();
            choosedRunemal.transform.localPosition = new Vector3(78f, -350.5f, 0f);
            choosedRunemal.transform.localScale = new Vector3(-1f, 1f, 1f);
        } else if (nameColor == "Blue") {
            indexChoosedRunemal = 2;
            labelText.text = "Keuppi" + "\n";
            Singleton<ResourceManager>.Instance.setImage(choosedRunemal.GetComponent<UITexture>(), "Story/bluefront.bytes");
            textureChoosedRunemal.width = 128;
            textureChoosedRunemal.height = 107;
            textureChoosedRunemal.bottomAnchor.absolute = 16;
            textureChoosedRunemal.topAnchor.absolute = -27;
            textureChoosedRunemal.ResetAndUpdateAnchors();
            choosedRunemal.transform.localPosition = new Vector3(78f, -357f, 0f);
            choosedRunemal.transform.localScale = Vector3.one;
        }

        // These run even for an unknown colour name. In that case the index keeps its previous
        // value.
        choosedRunemal.SetActive(true);
        continueButton.SetActive(true);
    }

    public void disableBoxColliderAllDisplayAndEnableChooseRunemal() {
        // Switches off the full-display collider so that clicks reach the choice colliders
        // underneath.
        boxColliderAllDisplay.enabled = false;
        foreach (BoxCollider boxColliderChooseRunemalStep4 in boxCollidersChooseRunemalStep4) {
            boxColliderChooseRunemalStep4.enabled = true;
        }
    }

    public void continueAfterChooseRunemal() {
        // The step advances to 7 before the full-display collider is switched back on.
        updateStep();
        boxColliderAllDisplay.enabled = true;
    }

    #endregion Public methods

    #region Static methods

    /// <summary>
    /// Returns the dialogue colour for a base speaker name. Color32 channels range from 0 to 255
    /// and convert implicitly to Color. Any other name gives white.
    /// </summary>
    public static Color colorSpeakers(string name) {
        if (name == "Havok") {
            return new Color32(193, 98, 216, 255);
        } else if (name == "Bright") {
            return new Color32(255, 171, 21, 255);
        }
        // NEW QUEST CONVERSATIONS
        else if (name == "Hunters") {
            return new Color32(180, 239, 63, 255);
        }
        return Color.white;
    }

    #endregion Static methods
}
