/*
 * Applies the server's reply to starting a quest. It sets RegenerationHp's quest-started flag and
 * the user's energy, then builds a new current Quest with its combat and enemies. Finally it
 * rebuilds User.Instance.Team from the runemals dictionary in reply order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class Response_start_quest {

	public int Energy;
	public DateTime Time_Energy {get;set;}
	public int Id_quest;
	public Quest.enum_background_quest Background_quest {get;set;}
	public int Num_combats {get;set;}
	public Response_combat Combat {get;set;}

	public Response_runemal[] Team {get;set;}

	public Response_start_quest(){}

	/// <summary>
	/// Replaces the current quest and team outright; Combat, Combat.Enemies and Team must be
	/// non-null.
	/// </summary>
	public void ActualizaDatos()
	{
		RegenerationHp.Instance.StartedQuest = true;
		User.Instance.Energy = Energy;
		User.Instance.Time_Energy = Time_Energy;

		Current_quest.Instance.Quest = new Quest ();
		Current_quest.Instance.Quest.Id = Id_quest;
		Current_quest.Instance.Quest.Background_quest = Background_quest;
		Current_quest.Instance.Quest.Num_combats = Num_combats;
		// The type comes only with the quest list (99 plays the final boss's music).
		Quest listed = Array.Find(Singleton<Quests>.Instance.Array_quests ?? new Quest[0], delegate(Quest x) {return x.Id == Id_quest;});
		// If there is no quest list or no matching id, the type falls back to 0.
		Current_quest.Instance.Quest.Type_quest = listed == null ? 0 : listed.Type_quest;
		Current_quest.Instance.Current_combat = Combat.Current_combat;

		List<Enemy> enemies = new List<Enemy> ();
		foreach (Response_enemy r_enemy in Combat.Enemies) {
			enemies.Add(r_enemy.createEnemy());
		}
		Current_quest.Instance.Quest.Combat = new Combat (Combat.Is_boss,enemies);

		User.Instance.Team = new List<Runemal> ();
		for (int i = 0; i <Team.Length; i++) {
			// Each runemal is updated first and then looked up by its id in string form.
			Team[i].updateDataStartQuest ();
			User.Instance.Team.Add (Runemals.Instance.Dictionary_runemals [Team [i].User_runemal_id.ToString ()]);
		}
	}
}
