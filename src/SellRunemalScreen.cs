/*
 * Fills a sell screen with fixed runemal stats in Start: it sets the public fields, sets the bar
 * on the object named "exp", then writes each UILabel under the object tagged "Screen" according
 * to that label's GameObject name. Update only keeps progressBar between 0 and 1; the bar itself
 * is written once, in Start.
 */
using UnityEngine;

public class SellRunemalScreen : MonoBehaviour {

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

	// Use this for initialization
	void Start () {

		runemalName = "Aldor";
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
		
		// GameObject.Find returns null when no active object is named "exp", and GetComponent on
		// that null throws, so the scene needs such an object with a UIProgressBar.
		UIProgressBar bar = GameObject.Find ("exp").GetComponent<UIProgressBar> ();
		bar.value = progressBar;
		
		// GetComponentsInChildren also returns a UILabel on the tagged object itself. Each label
		// is matched by exact name, so "Health" shows "HP - 9999/9999" and labels with other names
		// are left as they are.
		UILabel[] labels = GameObject.FindGameObjectWithTag ("Screen").GetComponentsInChildren<UILabel> ();
		
		for (int i =0; i<labels.Length; i++) {
			
			
			if(labels[i].gameObject.name=="Name"){
				labels[i].text = runemalName;
			}
			if(labels[i].gameObject.name=="Nat_Level"){
				labels[i].text = runemalDescription;
			}
			if(labels[i].gameObject.name=="Attack"){
				labels[i].text = "ATT - "+att;
			}
			if(labels[i].gameObject.name=="Deffense"){
				labels[i].text ="DEF - "+ def;
			}
			if(labels[i].gameObject.name=="Health"){
				labels[i].text = "HP - "+hp+"/"+maxHP;
			}
			if(labels[i].gameObject.name=="AttackLabel"){
				labels[i].text = attack;
			}
			if(labels[i].gameObject.name=="Skill1Label"){
				labels[i].text = skill1;
			}
			if(labels[i].gameObject.name=="Skill2Label"){
				labels[i].text = skill2;
			}
			if(labels[i].gameObject.name=="Skill3Label"){
				labels[i].text = skill3;
			}
			if(labels[i].gameObject.name=="RunemalName"){
				labels[i].text = runemalName;
			}
			if(labels[i].gameObject.name=="Amount"){
				labels[i].text = price+"";
			}
			
		}
		
	}  
	
	void Update () {

		// Clamps the field every frame; for example, 1.4 becomes 1 and -0.2 becomes 0.
		if (progressBar > 1) {
			progressBar=1;
				}

		if (progressBar<0) {
				progressBar=0;
		}
	}

}
