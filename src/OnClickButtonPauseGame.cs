/*
 * One component serves either as the pause button or, with closeButton set, as the resume button.
 * Pausing stops audio, sets the time scale to zero, hides the particles held in the shared static
 * list and shows the paused panel; close reverses each of these steps.
 */
using UnityEngine;
using System.Collections.Generic;

public class OnClickButtonPauseGame : ClosePopUp {
	public GameObject gameObjectGateToCover;
	public GameObject gameObjectPaused;
	
	//SI ES FALSE => BOTON PAUSE; SI ES TRUE => BOTON CLOSE
	public bool closeButton;
	
	public AudioListener audioListener;
	
	public static List<GameObject> listGameObjectsParticles = new List<GameObject>();
	
	public void OnClick(){
		if(closeButton)
			close();
		else{
			// The gate cover is shown only while the puzzle is waiting or running.
			if(CombatData.state == CombatData.StatesCombat.waitStartPuzzle || CombatData.state == CombatData.StatesCombat.puzzle)
				gameObjectGateToCover.SetActive(true);
			
			
			Singleton<AudioManager>.Instance.pause(true);	
			Time.timeScale = 0.0f;

			foreach(GameObject gameObjectParticle in listGameObjectsParticles)
				if(gameObjectParticle != null)
					gameObjectParticle.SetActive(false);
			
			gameObjectPaused.SetActive(true);
		}
	}
	
	public override void close(){
		gameObjectGateToCover.SetActive(false);
		
		Singleton<AudioManager>.Instance.playSFXLocal("click_menu");
		Singleton<AudioManager>.Instance.pause(false);
		
		Time.timeScale = 1.0f;
		
		gameObjectPaused.SetActive(false);
		
		// The list is copied and emptied before the particles are shown again, so the next pause
		// hides only particles added after this. Destroyed entries compare equal to null and are
		// skipped.
		List<GameObject> tryNotShowParticles = new List<GameObject>(listGameObjectsParticles);
		listGameObjectsParticles.Clear();
		
		foreach(GameObject gameObjectParticle in tryNotShowParticles)
			if(gameObjectParticle != null)
				gameObjectParticle.SetActive(true);
	}
}
