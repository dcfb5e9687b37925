/*
 * For any tutorial step whose enum value is at most FIRST_COMBAT, hides the paused screen's
 * buttons and shows a label instead.
 */
using UnityEngine;

public class PausedGameManager : MonoBehaviour {
	public GameObject gameObjectButtonsPausedGame;
	public GameObject gameObjectLabelPausedGame;
	
	void Awake(){
		if(Singleton<User>.Instance.Tutorial_step <= User.Tutorial_step_enum.FIRST_COMBAT){
			gameObjectButtonsPausedGame.SetActive(false);
			gameObjectLabelPausedGame.SetActive(true);
		}
	}
}
