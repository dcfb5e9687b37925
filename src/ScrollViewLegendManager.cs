/*
 * Builds the legend's rows once in Awake, from two numbered ranges read from dynamic config. While
 * the legend is enabled during the puzzle states, the gate cover is shown behind it. Each row
 * takes its text from the locale key state_N and its sprite name from the config key of the same
 * name.
 */
using UnityEngine;

public class ScrollViewLegendManager : MonoBehaviour {
	public UIPanel panel;
	
	public GameObject gameObjectGrid;
	public GameObject elementLegend;	
	public GameObject gameObjectGateToCover;
	
	private string state = "state_";
	
	void Awake () {	
		panel.UpdateAnchors();
		
		// Each config value must parse as an integer, or int.Parse throws.
		initializeElements(int.Parse(Singleton<DynamicConfigManager>.Instance.getConfig("initHelp")),int.Parse(Singleton<DynamicConfigManager>.Instance.getConfig("endHelp")));
		initializeElements(int.Parse(Singleton<DynamicConfigManager>.Instance.getConfig("initHelp2")),int.Parse(Singleton<DynamicConfigManager>.Instance.getConfig("endHelp2")));
	}
	
	void OnEnable(){
		if(CombatData.state == CombatData.StatesCombat.waitStartPuzzle || CombatData.state == CombatData.StatesCombat.puzzle)
			gameObjectGateToCover.SetActive(true);
	}
	
	void OnDisable(){
		gameObjectGateToCover.SetActive(false);
	}
	
	void initializeElements(int initHelp, int endHelp){
		Transform elementLegendTransform;
		string description, type;
		
		// Both ends are inclusive, so initHelp 1 and endHelp 3 try state_1, state_2 and state_3.
		for(int i = initHelp; i <= endHelp; i++){
			description = Singleton<LocaleManager>.Instance.getString(state + i);
			if(description.Contains("UNDEF_STRING:"))
				continue;
			
			elementLegendTransform = NGUITools.AddChild(gameObjectGrid,elementLegend).transform;
			
			type = Singleton<DynamicConfigManager>.Instance.getConfig("state_" + i);
			elementLegendTransform.FindChild("TypeSprite").GetComponent<UISprite>().spriteName = type;
			elementLegendTransform.FindChild("NameLabel").GetComponent<UILabel>().text = description;
		}
	}
}
