/*
 * Button that asks the runemal list to change. While SetEnabledButton marks it disabled, it plays
 * the error sound instead, with no animation and no change.
 */
using UnityEngine;
using System.Collections;

public class OnClickButtonChangeRunemal : MonoBehaviour
{
    public ButtonAnimation scriptButtonAnimation;
    public SetEnabledButton scriptSetEnabledButton;
    public TeamInformationListOfRunemals scriptTeamInformationListOfRunemals;

    IEnumerator OnClick()
    {
        if (scriptSetEnabledButton.disabled)
        {
            Singleton<AudioManager>.Instance.playSFX("error");
        }
        else
        {
            yield return StartCoroutine(scriptButtonAnimation.play());

            scriptTeamInformationListOfRunemals.change();
        }
    }
}
