/*
 * Holds one enemy as the server sends it and turns it into a game Enemy. Each ability is converted
 * in order and passed along with the enemy's stats and states.
 */
using UnityEngine;
using System.Collections.Generic;

public class Response_enemy {

	public Response_enemy(){

	}
	public int Runemal_id {get;set;}
	public string Name {get;set;}
	public Element_enum.element Element {get;set;}
	public int Max_hp {get;set;}
	public int Hp {get;set;}
	public int Defense {get;set;}

	public List<Runemal.enum_type_state> States {get;set;}

	public Response_ability[] Abilities {get;set;}


	/// <summary>
	/// Builds an array the same length as Abilities, converting each entry at the same index; a
	/// null Abilities throws on its Length.
	/// </summary>
	public Enemy createEnemy()
	{
		Ability[] abilities = new Ability[Abilities.Length];
		for (int i = 0; i < Abilities.Length; i++) {
			abilities [i] = Abilities [i].createAbility ();
		}
		return new Enemy (Runemal_id,Name,Element,Max_hp,Hp, Defense,States, abilities);
	}
}
