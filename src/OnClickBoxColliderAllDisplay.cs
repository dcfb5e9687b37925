/*
 * Handles a click on the collider that covers the whole story display. If the current line is
 * still typing, the click shows the full text at once. If the text is already complete, the click
 * advances to the next step.
 */
#region Namespaces

using UnityEngine;

#endregion Namespaces

public class OnClickBoxColliderAllDisplay : MonoBehaviour {

    #region Inspector | Public variables

    public StoryModeScreenManager scriptStoryModeScreenManager;

    #endregion Inspector | Public variables

    #region Private methods

    private void OnClick() {
        if (scriptStoryModeScreenManager.labelText.text.Length < scriptStoryModeScreenManager.currentText.Length) {
            scriptStoryModeScreenManager.labelText.text = scriptStoryModeScreenManager.currentText;
            if (scriptStoryModeScreenManager.storyIndex == 0 && StoryModeScreenManager.step == 6) {
                scriptStoryModeScreenManager.disableBoxColliderAllDisplayAndEnableChooseRunemal();
            }
        } else {
            // In chapter 0, step 6 only advances once a runemal has been chosen. The index is -1
            // until chooseRunemal sets it.
            if (scriptStoryModeScreenManager.storyIndex == 0 && StoryModeScreenManager.step == 6) {
                if (StoryModeScreenManager.indexChoosedRunemal != -1) {
                    scriptStoryModeScreenManager.updateStep();
                }
            } else {
                scriptStoryModeScreenManager.updateStep();
            }
        }
    }

    #endregion Private methods
}
