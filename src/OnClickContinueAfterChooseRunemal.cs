/*
 * Plays the button animation to the end, then waits for the server call that submits the chosen
 * runemal index. Only after that does it call continueAfterChooseRunemal, which advances the story
 * and restores the full-display click.
 */
#region Namespaces

using System.Collections;
using UnityEngine;

#endregion Namespaces

public class OnClickContinueAfterChooseRunemal : MonoBehaviour {

    #region Inspector | Public variables

    public ButtonAnimation scriptButtonAnimation;
    public StoryModeScreenManager scriptStoryModeScreenManager;

    #endregion Inspector | Public variables

    #region Private methods

    private IEnumerator OnClick() {
        yield return StartCoroutine(scriptButtonAnimation.play());
        yield return StartCoroutine(Singleton<Server_api>.Instance.first_runemal(StoryModeScreenManager.indexChoosedRunemal));
        scriptStoryModeScreenManager.continueAfterChooseRunemal();
    }

    #endregion Private methods
}
