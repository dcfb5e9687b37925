/*
 * Sets the server singleton's disabledButtonBack flag while this object is active and clears it
 * when the object deactivates.
 */
using UnityEngine;

public class OnEnableDisableButtonBackAndroid : MonoBehaviour {

	private void OnEnable () {
		Singleton<Server_api>.Instance.disabledButtonBack = true;
	}

	private void OnDisable () {
		Singleton<Server_api>.Instance.disabledButtonBack = false;
	}

}
