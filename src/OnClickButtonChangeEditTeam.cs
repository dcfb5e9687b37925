using UnityEngine;
using System.Collections;

/// <summary>
/// Change button on the edit-team screen; while SetEnabledButton marks it disabled, it only plays
/// the error sound and skips the animation.
/// </summary>
public class OnClickButtonChangeEditTeam : MonoBehaviour
{
    public ButtonAnimation scriptButtonAnimation;
    public PanelGridPortraitRunemalsManager scriptPanelGridPortraitRunemalsManager;
    public TeamInformation scriptTeamInformation;
    public GameObject currentGameObject;
    public SetEnabledButton scriptSetEnabledButton;

    IEnumerator OnClick()
    {
        if (scriptSetEnabledButton.disabled)
        {
            Singleton<AudioManager>.Instance.playSFX("error");
        }
        else
        {
            yield return StartCoroutine(scriptButtonAnimation.play());

            // A swap is offered when some runemal is outside the team or the team has more than
            // one member. The grid then lists every runemal except the active one, whose id is
            // passed as a string. Otherwise a pop-up asks to confirm loading the "fountain" level.
            if ((scriptTeamInformation.countRunemalsWithoutTeam() > 0) || (Singleton<User>.Instance.Team.Count > 1))
            {
                scriptPanelGridPortraitRunemalsManager.enableGameObject(PanelGridPortraitRunemalsManager.ShowRunemal.ALL_EXCEPT_ONE, Singleton<User>.Instance.Team[scriptTeamInformation.currentActiveRunemal].User_runemal_id.ToString());
                currentGameObject.SetActive(false);
            }
            else
            {
                scriptTeamInformation.configurePopUpToConfirmLoadLevel("fountain");
            }
        }
    }
}
