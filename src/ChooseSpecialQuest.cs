/*
 * Builds a list of quest entries under a grid when the object wakes. Awake fills parallel
 * per-quest arrays sized by numQuest, then instantiates one prefab per quest and writes that
 * quest's values into child labels and sprites picked by their object names.
 */
using UnityEngine;


public class ChooseSpecialQuest : MonoBehaviour {
	
	public GameObject questPrefab;
	public GameObject grid;
	/// <summary>
	/// Must be at least 5, since Awake writes indices 0 to 4 directly; above 5, later quests keep
	/// default values except reward and background.
	/// </summary>
	public int numQuest;

	private string prueba;

	
	public bool[] gold;

	public string[] backgroundName;
	private string []descriptions;
	private int[]  requisitos;
	private string[] titles;
	private int[] energy;
	private int[] reward;
	private string[] time;

	// Use this for initialization
	void Awake () {
		descriptions = new string[numQuest];
		requisitos = new int[numQuest];
		titles = new string[numQuest];
		energy = new int[numQuest];
		reward = new int[numQuest];
		time = new string[numQuest];

		for(int i = 0; i< numQuest; i++){
			// Example: quest index 2 rewards 300.
			reward[i] = (i+1) * 100;
		}
	
		backgroundName = new string[numQuest];
		gold = new bool[numQuest];
		for(int i = 0; i < backgroundName.Length; i++){
			
			// Even indices use boxLage, odd ones natureRune.
			if(i%2 == 0){
				backgroundName[i] =	"boxLage";
			}else{
				backgroundName[i] = "natureRune";
			}
		}

		gold[0] = true;
		gold[1] = false;
		gold[2] = true;
		gold[3] = false;
		gold[4] = true;

		time[0] = "1D 5h 20m";
		time[1] = "2D 4h 30m";
		time[2] = "3D 3h 40m";
		time[3] = "4D 2h 50m";
		time[4] = "5D 1h 59m";
	
		energy[0] = 10;
		energy[1] = 20;
		energy[2] = 30;
		energy[3] = 40;
		energy[4] = 50;

		descriptions[0] = "Primera";
		descriptions[1] = "Segunda";
		descriptions[2] = "Tercera";
		descriptions[3] = "Cuarta";
		descriptions[4] = "ultima";

		requisitos[0] = 10;
		requisitos[1] = 20;
		requisitos[2] = 30;
		requisitos[3] = 40;
		requisitos[4] = 50;

		titles[0] = "Prueba";
		titles[1] = "2";
		titles[2] = "3";
		titles[3] = "4";
		titles[4] = "Last";

	
		for (int i=0; i < numQuest; i++) {
			GameObject go;

			go = Instantiate( questPrefab,new Vector3(0,0,0), Quaternion.identity ) as GameObject;
			// Parenting under the grid can change the local scale, so it is reset to one
			// afterwards.
			go.transform.parent = grid.transform;
			go.transform.localScale = Vector3.one;
			// Two-digit numbering: index 0 becomes QuestNum01, index 9 QuestNum10.
			go.name = "QuestNum"+(i+1).ToString("00");

			// These label arrays hold the same active child labels; each loop below filters by a
			// different object name, so a child that is missing just leaves its value unset.
			UILabel[] description = go.GetComponentsInChildren<UILabel>();
			UILabel[] energyCost = go.GetComponentsInChildren<UILabel>();
			UILabel[] title = go.GetComponentsInChildren<UILabel>();
			UILabel[] rewardAmount = go.GetComponentsInChildren<UILabel>();
			UILabel[] timeLeft = go.GetComponentsInChildren<UILabel>();
			UISprite[] questType = go.GetComponentsInChildren<UISprite>();
			UISprite[] background = go.GetComponentsInChildren<UISprite>();
			
			for(int j = 0; j < description.Length; j++){
                if(description[j].gameObject.name == "Description")
				{
					description[j].text = descriptions[i];
				}
			}
			
			for(int j = 0; j < energyCost.Length; j++){
				if(energyCost[j].gameObject.name == "EnergyAmount"){
					energyCost[j].text = energy[i].ToString();
				}
			}
			
			for(int j = 0; j < rewardAmount.Length; j++){
				if(rewardAmount[j].gameObject.name == "RewardAmount")
				{
					rewardAmount[j].text = reward[i].ToString();
				}
			}	
            
			for(int j = 0; j < title.Length; j++){
                if(title[j].gameObject.name == "Title")
				{
					title[j].text = titles[i];
				}
			}


			for(int j = 0; j < timeLeft.Length; j++){
				if(timeLeft[j].gameObject.name == "TimeLeft"){
					timeLeft[j].text = time[i];
				}
			}

			for(int j = 0; j < questType.Length; j++){
                // Gold quests show the coin sprite and others the crystal sprite; sprites with
                // other names are left alone.
                if(gold[i] && questType[j].gameObject.name == "RewardSprite")
                {
                    questType[j].spriteName = "coinsLarge";
                }
                else if(!gold[i] && questType[j].gameObject.name == "RewardSprite"){
                    questType[j].spriteName = "userInfoCristals";
				}
			}

			for(int j = 0; j < background.Length; j++){
                // Only the child named background gets the alternating background sprite.
                if(background[j].gameObject.name == "background")
				{
					background[j].spriteName = backgroundName[i];
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
