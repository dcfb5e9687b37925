/*
 * Shares a link of the configured type through the share manager after the animation. The disabled
 * check applies only when a SetEnabledButton is assigned; otherwise the share always starts.
 */
using UnityEngine;
using System.Collections;

public class OnClickButtonShare : MonoBehaviour
{
	public ButtonAnimation scriptButtonAnimation;
	public SetEnabledButton scriptSetEnabledButton;
	public ShareManager.enum_share typeShare;
	
	private void OnClick()
	{
		if(scriptSetEnabledButton != null)
		{
			if(scriptSetEnabledButton.disabled)
			{
				Singleton<AudioManager>.Instance.playSFX ("error");
			}
			else
			{
				StartCoroutine(clickShare ());
			}
		}
		else
		{
			StartCoroutine(clickShare ());
		}
	}

	private IEnumerator clickShare()
	{
		yield return StartCoroutine (scriptButtonAnimation.play ());

		Singleton<ShareManager>.Instance.ShareLink (typeShare);
	}
}
