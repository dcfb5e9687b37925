/*
 * Sets up a combat scene and holds the combat state and energy counts, which other combat scripts
 * read and change through static members. Awake passes this scene's pause, legend and
 * information-card UI references to the Server_api singleton and resets the energy counts and the
 * state. It then starts any tutorial or story dialog that belongs to this combat, and only after
 * that initializes the visual combat. Energy is kept in five slots addressed by 1-based indices.
 */
using UnityEngine;

public class CombatData : MonoBehaviour {
	public enum StatesCombat{
		waitStartPuzzle,
		puzzle,
		chooseAbilities,
		showAnimations,
		finishedCombat
	}
	
	
	//REFERENCIAS A SCRIPTS
	public OnClickButtonPauseGame scriptOnClickButtonPauseGamePause;
	public OnClickButtonPauseGame scriptOnClickButtonPauseGameResume;
	public GameObject gameObjectParentScrollViewLegend; //ONLY FOR SEE
	public OnClickButtonChange scriptOnClickButtonChangeScrollViewLegend;
	public GameObject gameObjectRunemalInformationCard; //ONLY FOR SEE
	public OnClickButtonChange scriptOnClickButtonChangeRunemalInformationCard;
	public Tutorial scriptTutorial;
	
	/// <summary>
	/// This is static, so it is not tied to one instance; Awake sets it back to waitStartPuzzle
	/// each time a combat starts.
	/// </summary>
	public static StatesCombat state;
	
	private VisualCombat visualCombat;
	
	public GameObject energy;
	
	/// <summary>
	/// Five counters at positions 0 to 4, reached through the helpers below with indices 1 to 5.
	/// </summary>
	public static int[] energyQuantities;	
	
	void Awake(){
		Singleton<Server_api>.Instance.clickedButtonQuit = false;
		
		Singleton<Server_api>.Instance.scriptOnClickButtonPauseGamePause = scriptOnClickButtonPauseGamePause;
		Singleton<Server_api>.Instance.scriptOnClickButtonPauseGameResume = scriptOnClickButtonPauseGameResume;
		Singleton<Server_api>.Instance.gameObjectParentScrollViewLegend = gameObjectParentScrollViewLegend;
		Singleton<Server_api>.Instance.scriptOnClickButtonChangeScrollViewLegend = scriptOnClickButtonChangeScrollViewLegend;
		Singleton<Server_api>.Instance.gameObjectRunemalInformationCard = gameObjectRunemalInformationCard;
		Singleton<Server_api>.Instance.scriptOnClickButtonChangeRunemalInformationCard = scriptOnClickButtonChangeRunemalInformationCard;
		
		visualCombat = GetComponent<VisualCombat>();
		
		energyQuantities = new int[5];
		
		state = StatesCombat.waitStartPuzzle;
		
		// The tutorial dialog depends on the user's tutorial step and on which combat of the quest
		// this is. At ACCESS_KINGDOM, combats 0 and 1 each open their own step; at FIRST_COMBAT,
		// only combat 0 opens one.
		if(Singleton<User>.Instance.Tutorial_step == User.Tutorial_step_enum.ACCESS_KINGDOM ){
			if(Singleton<Current_quest>.Instance.Current_combat == 0){
				scriptTutorial.stateTutorial = Tutorial.StatesTutorial.hasToClickTutorialTextFirstHavok;
				scriptTutorial.hasToClickTutorialTextSpeaker("Havok","story_0_11");
			}
			else if(Singleton<Current_quest>.Instance.Current_combat == 1){
				scriptTutorial.stateTutorial = Tutorial.StatesTutorial.hasToClickTutorialTextShowSecondCombat;
				scriptTutorial.hasToClickTutorialTextShowSecondCombat();
			}
		}
		else if(Singleton<User>.Instance.Tutorial_step == User.Tutorial_step_enum.FIRST_COMBAT && Singleton<Current_quest>.Instance.Current_combat == 0){
			scriptTutorial.stateTutorial = Tutorial.StatesTutorial.hasToClickTutorialTextFirstHavokSecondQuest;
			scriptTutorial.hasToClickTutorialTextSpeaker("Havok","tutorial_28");
		}
		
		// Runs after the tutorial branch, so a story line for the quest is still requested when a
		// tutorial line was started above.
		showSpeakerStory();
		
		// Runs last, after the state and energy have been reset.
		visualCombat.initialize();
	}
	
	void showSpeakerStory(){
		if(Singleton<Current_quest>.Instance.Quest.Id == 12 && Singleton<Current_quest>.Instance.Current_combat == 0){ //Combate 1 de la Quest 2, Speakers: HAVOK
			scriptTutorial.hasToClickTutorialTextSpeaker("Havok","story_1_4");
		}
		else if(Singleton<Current_quest>.Instance.Quest.Id == 23 && Singleton<Current_quest>.Instance.Current_combat == 0){ //Combate 1 de la Quest 3, Speakers: BrightAngry
			scriptTutorial.hasToClickTutorialTextSpeaker("BrightAngry","story_2_10");
		}
		else if(Singleton<Current_quest>.Instance.Quest.Id == 34 && Singleton<Current_quest>.Instance.Current_combat == 0){ //Combate 1 de la Quest 4, Speakers: HAVOK
			scriptTutorial.hasToClickTutorialTextSpeaker("Havok","story_3_3");
		}
		
		else if(Singleton<Current_quest>.Instance.Quest.Id == 45 && Singleton<Current_quest>.Instance.Current_combat == 0){ //Combate 1 de la Quest 5, Speakers: HAVOK
			scriptTutorial.hasToClickTutorialTextSpeaker("Havok","story_4_6");
		}
		else if(Singleton<Current_quest>.Instance.Quest.Id == 56 && Singleton<Current_quest>.Instance.Current_combat == 0){ //Combate 1 de la Quest 6, Speakers: HAVOK POWER
			scriptTutorial.hasToClickTutorialTextSpeaker("HavokPower","story_5_9");
		}
	}
	
	//EN BASE AL PATTERN (INDEX-1) HACEMOS IGUAL TODAS LAS META FUNCTIONS DE ENERGY
	public static int getEnergy(int index){
		// Valid indices are 1 to 5. Index 1 reads slot 0, and 0 or 6 throw
		// IndexOutOfRangeException.
		index--;
		return energyQuantities[index];
	}
	
	public static void addEnergy(int index, int quantity){
		index--;
		energyQuantities[index] += quantity;
	}
	
	public static void addAllEnergy(int[] energy){	
		// The loop starts at 1 and passes i as the 1-based index, so element 0 of the input is
		// ignored and element i goes to slot i-1. For example, {0,2,0,0,0,1} adds 2 to slot 0 and
		// 1 to slot 4; arrays longer than six elements throw.
		for(int i = 1; i < energy.Length; i++){
			addEnergy(i,energy[i]);
		}
	}
	
	public static void subtractEnergy(int index, int quantity){
		index--;
		energyQuantities[index] -= quantity;
	}
	
	public static void subtractAllEnergy(int[] energy){
		// Uses the same mapping as addAllEnergy but subtracts. Results are not clamped, so counts
		// can drop below zero.
		for(int i = 1; i < energy.Length; i++){
			subtractEnergy(i,energy[i]);
		}
	}
}
