/*
 * On click, plays the menu sound, advances the tutorial if it is waiting for this click, and shows
 * the legend panel.
 */
using UnityEngine;

public class OnClickShowLegend : MonoBehaviour {	
	public Tutorial scriptTutorial;
	
	public GameObject gameObjectParentScrollViewLegend;
	
	void OnClick(){	
		Singleton<AudioManager>.Instance.playSFXLocal("click_menu");
		
		if(scriptTutorial.stateTutorial == Tutorial.StatesTutorial.hasToClickBoxToSeeLegend)
			scriptTutorial.clickedBoxToSeeLegend();
		
		gameObjectParentScrollViewLegend.SetActive(true);
	}
}
