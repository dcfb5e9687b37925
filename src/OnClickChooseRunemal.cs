/*
 * Passes a click on a choice object to chooseRunemal, using this GameObject's name as the colour.
 * The label-length test stops choices before typing ends. After the first choice, the label holds
 * only the name, so the index test is what allows a different pick.
 */
#region Namespaces

using UnityEngine;

#endregion Namespaces

public class OnClickChooseRunemal : MonoBehaviour {

    #region Inspector | Public variables

    public StoryModeScreenManager scriptStoryModeScreenManager;

    #endregion Inspector | Public variables

    #region Private methods

    private void OnClick() {
        if (scriptStoryModeScreenManager.labelText.text.Length == scriptStoryModeScreenManager.currentText.Length || StoryModeScreenManager.indexChoosedRunemal != -1) {
            scriptStoryModeScreenManager.chooseRunemal(name);
        }
    }

    #endregion Private methods
}
