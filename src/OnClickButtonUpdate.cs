using UnityEngine;
using System.Collections;

/// <summary>
/// CLIENT opens the store link; FILES closes the pop-up and lets the downloader go ahead.
/// </summary>
public class OnClickButtonUpdate : MonoBehaviour
{
	public ButtonAnimation scriptButtonAnimation;
	public GameObject gameObjectPopUpHasToUpdate;
	public DownloaderScript scriptDownloaderScript;
	public PopUpHasToUpdateManager.UpdateType type;
	
	private IEnumerator OnClick()
	{
		yield return StartCoroutine (scriptButtonAnimation.play ());

		if(type == PopUpHasToUpdateManager.UpdateType.CLIENT)
		{
			Application.OpenURL (Singleton<Server_api>.Instance.storeLink);
		}
		else if(type == PopUpHasToUpdateManager.UpdateType.FILES)
		{
			gameObjectPopUpHasToUpdate.SetActive(false);
			scriptDownloaderScript.avisadoDescarga = true;
		}
	}
}
