/*
 * Fills the labels under the object tagged "Screen" with fixed sample values when the scene
 * starts, and drives the "exp" progress bar from the progressBar field.
 */
using UnityEngine;

public class RunemalSheetScreen : MonoBehaviour {
	public GameObject screen;
	public string runemalName;
	public string runemalDescription;
	public string attack;
	public string skill1;
	public string skill2;
	public string skill3;
	public int price;
	public int att;
	public int def;
	public int hp;
	public int maxHP;
	public float progressBar;
	/// <summary>
	/// Found once in Start, from the object named "exp".
	/// </summary>
	UIProgressBar progressbar;
	
	// Use this for initialization
	void Start () {
		runemalName = "Samplemon";
		runemalDescription = "Todopoderoso";
		att = 9999;
		def = 9999;
		hp = 9999;
		maxHP = 9999;
		price = 9999;
		attack = "Ataque";
		skill1 = "Skills1";
		skill2 = "Skills2";
		skill3 = "Skills3";
		
		// The bar takes progressBar's value here and again each frame in Update, clamped.
		progressbar = GameObject.Find("exp").GetComponent<UIProgressBar>();
		progressbar.value = progressBar;
		
		UILabel[] labels = GameObject.FindGameObjectWithTag("Screen").GetComponentsInChildren<UILabel>();
		for(int i=0; i < labels.Length; i++){
			print(labels[i]);
			if(labels[i].gameObject.name == "Name"){
				labels[i].text = runemalName;
			}
			if(labels[i].gameObject.name == "Nat_Level"){
				labels[i].text = runemalDescription;
			}
			if(labels[i].gameObject.name == "Attack"){
				labels[i].text = "ATT - " + att;
			}
			if(labels[i].gameObject.name == "Deffense"){
				labels[i].text = "DEF - " + def;
			}
			if(labels[i].gameObject.name == "Health"){
				labels[i].text = "HP - " + hp + "/" + maxHP;
			}
			if(labels[i].gameObject.name == "AttackLabel"){
				labels[i].text = attack;
			}
			if(labels[i].gameObject.name == "Skill1Label"){
				labels[i].text = skill1;
			}
			if(labels[i].gameObject.name == "Skill2Label"){
				labels[i].text = skill2;
			}
			if(labels[i].gameObject.name == "Skill3Label"){
				labels[i].text = skill3;
			}
			if(labels[i].gameObject.name == "RunemalName"){
				labels[i].text = runemalName;
			}
			if(labels[i].gameObject.name == "Amount"){
				labels[i].text = price.ToString();
			}
		}
	}
	// Update is called once per frame
	void Update () {
		// Clamping writes back into the field, so a value of 1.3 becomes 1 and stays 1.
		if(progressBar >= 1){
			progressBar = 1;}
		if(progressBar <= 0){
			progressBar = 0;
		}
		progressbar.value = progressBar;
	}
}
