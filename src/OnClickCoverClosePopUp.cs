/*
 * A click on the cover closes whichever popup is wired into scriptClosePopUp.
 */
using UnityEngine;

public class OnClickCoverClosePopUp : MonoBehaviour {

	public ClosePopUp scriptClosePopUp;

	private void OnClick () {		
		scriptClosePopUp.close ();
	}
}
