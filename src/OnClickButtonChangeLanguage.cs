/*
 * Language button whose sprite names the current language: OnEnable reads it, and each click
 * switches the language and shows the sprite name that changeLang returns.
 */
using UnityEngine;
using System.Collections;

public class OnClickButtonChangeLanguage : MonoBehaviour
{
    public ButtonAnimation scriptButtonAnimation;
    public UISprite sprite;
    
    private void OnEnable()
    {
        sprite.spriteName = Singleton<LocaleManager>.Instance.getLang();
    }

    IEnumerator OnClick()
    {
        if (scriptButtonAnimation != null)
        {
            yield return StartCoroutine(scriptButtonAnimation.play());
        }

        sprite.spriteName = Singleton<LocaleManager>.Instance.changeLang();
    }
}
