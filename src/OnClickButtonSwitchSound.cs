/*
 * Toggles music or sound effects through the audio manager and shows a strikethrough while that
 * channel is off. Music state comes from the background music's mute flag and effects from
 * soundEnabled. The strikethrough is refreshed on Awake and after each switch.
 */
using UnityEngine;
using System.Collections;

public class OnClickButtonSwitchSound : MonoBehaviour
{
	public ButtonAnimation scriptButtonAnimation;
	public enum type{MUSIC, SFX};
	public type typeSound;
	public GameObject gameObjectStrikethrough;

	private void Awake()
	{
		setActiveGameObjectStrikethrough ();
	}

	public IEnumerator OnClick()
	{
		yield return StartCoroutine (scriptButtonAnimation.play ());

		Singleton<AudioManager>.Instance.switchSound (typeSound);
		setActiveGameObjectStrikethrough ();
	}

	private void setActiveGameObjectStrikethrough()
	{
		bool active = false;
		
		if(typeSound == type.MUSIC)
		{
			active = Singleton<AudioManager>.Instance.backgroundMusic.mute;
		}
		else
		{
			active = !Singleton<AudioManager>.Instance.soundEnabled;
		}
		
		gameObjectStrikethrough.SetActive (active);
	}
}
