/*
 * Adds scriptClosePopUp to the shared list on Server_api while this object is enabled, and takes
 * it out again when the object is disabled. Setting notAdd skips both steps.
 */
using UnityEngine;

public class ButtonBackAndroidManager : MonoBehaviour
{
	public ClosePopUp scriptClosePopUp;

	public bool notAdd;

	private void OnEnable ()
	{
		if (!notAdd)
		{
			Singleton<Server_api>.Instance.listScriptsClosePopUp.Add(scriptClosePopUp);
		}
	}

	private void OnDisable ()
	{
		if (!notAdd && Singleton<Server_api>.Instance != null && Singleton<Server_api>.Instance.listScriptsClosePopUp.Count > 0 && Singleton<Server_api>.Instance.listScriptsClosePopUp.Contains(scriptClosePopUp))
		{
			Singleton<Server_api>.Instance.listScriptsClosePopUp.Remove(scriptClosePopUp);
		}
	}
}
