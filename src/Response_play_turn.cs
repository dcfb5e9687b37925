/*
 * Carries the server's result of one combat turn and copies it into the shared Information_turn
 * instance. ActualizaDatos first unpacks each side's replies into parallel arrays, one slot per
 * team member or per current enemy. It then resets that side's Information_turn lists and passes
 * every slot to save_information_turn, which appends one entry to each list. Player data is
 * written before enemy data, and the death flags and Time_reference follow their side.
 * User.Instance.Team and Current_quest.Instance.Quest.Combat.Enemies size the arrays and resolve
 * the ability indexes, so both must already be set.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Response_play_turn {

	public Response_play_turn()
	{
	}

	/// <summary>
	/// Player-side actions in reply order. A null entry is a slot with no action, and an Ability of
	/// -1 is an action with no ability or targets.
	/// </summary>
	public List<Response_abilities_play_turn> Team_abilities{get;set;}
	/// <summary>
	/// Enemy-side actions, read the same way; their Pos_run indexes the current combat's enemy
	/// list.
	/// </summary>
	public List<Response_abilities_play_turn> Enemies_abilities {get;set;}

	/// <summary>
	/// Both death flags are copied unchanged into Information_turn after their side's lists.
	/// </summary>
	public bool Died_user_runemals {get;set;}
	public bool Died_enemies_runemals {get;set;}

	/// <summary>
	/// Copied last, after both sides are stored.
	/// </summary>
	public DateTime Time_reference{get;set;}
	/// <summary>
	/// Team_abilities and Enemies_abilities must be no longer than the team and the enemy list.
	/// Their index i writes into arrays sized by those counts, so a longer list throws
	/// IndexOutOfRangeException.
	/// </summary>
	public void ActualizaDatos()
	{
		// The team count fixes the length of every player-side array, and so how many entries
		// save_information_turn appends.
		int[] pos_run = new int[User.Instance.Team.Count];
		List<Runemal.enum_type_state>[] added_states = new List<Runemal.enum_type_state>[User.Instance.Team.Count];
		List<Information_turn_origin_state>[] origin_states = new List<Information_turn_origin_state>[User.Instance.Team.Count];
		List<Runemal.enum_type_state>[] finished_states = new List<Runemal.enum_type_state>[User.Instance.Team.Count];
		// Every array follows reply order, so entry i's origin, ability and targets stay together.
		Ability[] ability = new Ability[User.Instance.Team.Count];
		// Jagged arrays: the outer index is the action and the inner index is the target. A row
		// stays null when its slot has no ability.
		int[][] runemals_to_apply = new int[User.Instance.Team.Count][];
		int[][] players_to_apply = new int[User.Instance.Team.Count][];
		List<Runemal.enum_type_state>[][] removed_states = new List<Runemal.enum_type_state>[User.Instance.Team.Count][];
		bool[][] miss_targets = new bool[User.Instance.Team.Count][];
		System.Nullable<int>[][] values = new System.Nullable<int>[User.Instance.Team.Count][];
		int[][] life = new int[User.Instance.Team.Count][];
		List<Runemal.enum_type_state>[][] target_states = new List<Runemal.enum_type_state>[User.Instance.Team.Count][];

		// Enemy-side arrays are sized by the current combat's enemy count instead of the team
		// count.
		int enemies_count = Current_quest.Instance.Quest.Combat.Enemies.Count;
		int[] enemy_pos_run = new int[enemies_count];
		List<Runemal.enum_type_state>[] enemy_added_states = new List<Runemal.enum_type_state>[enemies_count];
		List<Information_turn_origin_state>[] enemy_origin_states = new List<Information_turn_origin_state>[enemies_count];
		List<Runemal.enum_type_state>[] enemy_finished_states = new List<Runemal.enum_type_state>[enemies_count];
		Ability[] enemy_ability = new Ability[enemies_count];
		int[][] enemy_runemals_to_apply = new int[enemies_count][];
		int[][] enemy_players_to_apply = new int[enemies_count][];
		List<Runemal.enum_type_state>[][] enemy_removed_states = new List<Runemal.enum_type_state>[enemies_count][];
		bool[][] enemy_miss_targets = new bool[enemies_count][];
		System.Nullable<int>[][] enemy_values = new System.Nullable<int>[enemies_count][];
		int[][] enemy_life = new int[enemies_count][];
		List<Runemal.enum_type_state>[][] enemy_target_states = new List<Runemal.enum_type_state>[enemies_count][];

		// Copies each player-side reply; the loop runs over the reply's count, not the team's.
		for (int i = 0; i < Team_abilities.Count; i++) {
			if (Team_abilities [i] != null) {
				pos_run[i] = Team_abilities[i].Pos_run;
				added_states [i] = Team_abilities [i].Added_states;
				// The entry builds its own origin-state list, and the result is stored as
				// returned.
				origin_states [i] = Team_abilities [i].create_information_turn_origin_state ();
				finished_states [i] = Team_abilities [i].Finished_states;

				// With Ability -1 the slot still records its origin and state changes, but its
				// ability and every per-target row stay null.
				if (Team_abilities [i].Ability != -1) {
					// Pos_run picks the team member and Ability indexes that member's Abilities;
					// for example, Pos_run 2 and Ability 1 give Team[2].Abilities[1].
					ability[i] = User.Instance.Team [Team_abilities [i].Pos_run].Abilities [Team_abilities [i].Ability];

					// Every per-target row gets Target.Length slots, so index j names the same
					// target in all seven rows.
					runemals_to_apply [i] = new int[Team_abilities [i].Target.Length];
					players_to_apply [i] = new int[Team_abilities [i].Target.Length];
					removed_states [i] = new List<Runemal.enum_type_state>[Team_abilities [i].Target.Length];
					miss_targets [i] = new Boolean[Team_abilities [i].Target.Length];
					values [i] = new System.Nullable<int>[Team_abilities [i].Target.Length];
					life [i] = new int[Team_abilities [i].Target.Length];
					target_states [i] = new List<Runemal.enum_type_state>[Team_abilities [i].Target.Length];

					// With two targets, for example, j = 0 and 1 receive each target's slot,
					// player, miss flag, value, life after and state lists.
					for (int j = 0; j < runemals_to_apply [i].Length; j++) {
						runemals_to_apply [i] [j] = Team_abilities [i].Target [j].Pos_run;
						players_to_apply [i] [j] = Team_abilities [i].Target [j].Player;
						removed_states [i] [j] = Team_abilities [i].Target [j].Removed_states;
						miss_targets [i] [j] = Team_abilities [i].Target [j].Miss;
						// A missing value stays null instead of defaulting to 0.
						if (Team_abilities [i].Target [j].Value != null) {
							values [i] [j] = Team_abilities [i].Target [j].Value.Value;
						} else {
							values [i] [j] = null;
						}
						life [i] [j] = Team_abilities [i].Target [j].Life_after;
						target_states [i] [j] = Team_abilities [i].Target [j].Added_states;
					}
				}
			} else {
				// -1 marks a null reply entry; its state lists, ability and target rows stay null.
				pos_run [i] = -1;
			}
		}

		// Mirrors the player loop for enemies, but ability lookups go through
		// Current_quest.Instance.Quest.Combat.Enemies.
		for (int i = 0; i < Enemies_abilities.Count; i++) {
			if (Enemies_abilities [i] != null) {
				enemy_pos_run[i] = Enemies_abilities[i].Pos_run;
				enemy_added_states [i] = Enemies_abilities [i].Added_states;
				enemy_origin_states [i] = Enemies_abilities [i].create_information_turn_origin_state ();
				enemy_finished_states [i] = Enemies_abilities [i].Finished_states;

				if (Enemies_abilities [i].Ability != -1) {
					// For example, an entry with Pos_run 0 and Ability 2 resolves to the first
					// enemy's third ability.
					enemy_ability[i] = Current_quest.Instance.Quest.Combat.Enemies [Enemies_abilities [i].Pos_run].Abilities [Enemies_abilities [i].Ability];

					enemy_runemals_to_apply [i] = new int[Enemies_abilities [i].Target.Length];
					enemy_players_to_apply [i] = new int[Enemies_abilities [i].Target.Length];
					enemy_removed_states [i] = new List<Runemal.enum_type_state>[Enemies_abilities [i].Target.Length];
					enemy_miss_targets [i] = new Boolean[Enemies_abilities [i].Target.Length];
					enemy_values [i] = new System.Nullable<int>[Enemies_abilities [i].Target.Length];
					enemy_life [i] = new int[Enemies_abilities [i].Target.Length];
					enemy_target_states [i] = new List<Runemal.enum_type_state>[Enemies_abilities [i].Target.Length];

					// Target fields are copied exactly as on the player side.
					for (int j = 0; j < enemy_runemals_to_apply [i].Length; j++) {
						enemy_runemals_to_apply [i] [j] = Enemies_abilities [i].Target[j].Pos_run;
						enemy_players_to_apply [i] [j] = Enemies_abilities [i].Target[j].Player;
						enemy_removed_states [i] [j] = Enemies_abilities [i].Target [j].Removed_states;
						enemy_miss_targets [i] [j] = Enemies_abilities [i].Target [j].Miss;
						if (Enemies_abilities[i].Target[j].Value != null) {
							enemy_values [i] [j] = Enemies_abilities [i].Target [j].Value.Value;
						} else {
							enemy_values [i] [j] = null;
						}
						enemy_life [i] [j] = Enemies_abilities [i].Target[j].Life_after;
						enemy_target_states [i] [j] = Enemies_abilities [i].Target [j].Added_states;
					}
				}
			} else {
				enemy_pos_run [i] = -1;
			}
		}

		// New lists replace the previous turn's data, and they must exist before the loop below
		// appends to them.
		Information_turn.Instance.Abilities_from_user = new List<Ability>();
		Information_turn.Instance.Added_states_runemals_from_user = new List<List<Runemal.enum_type_state>> ();
		Information_turn.Instance.Origin_runemals_from_user = new List<int>();
		Information_turn.Instance.Origin_state_runemals_from_user = new List<List<Information_turn_origin_state>>();
		Information_turn.Instance.Finished_states_runemals_from_user = new List<List<Runemal.enum_type_state>> ();
		Information_turn.Instance.Target_runemals_from_user = new List<int[]>();
		Information_turn.Instance.Target_players_from_user = new List<int[]>();
		Information_turn.Instance.Removed_states_target_from_user = new List<List<Runemal.enum_type_state>[]>();
		Information_turn.Instance.Miss_target_from_user = new List<bool[]>();
		Information_turn.Instance.Target_state_runemals_from_user = new List<List<Runemal.enum_type_state>[]>();
		Information_turn.Instance.Values_target_runemals_from_user = new List<int?[]>();
		Information_turn.Instance.Life_target_runemal_ability_from_user = new List<int[]>();

		// Runs once per team member, so the user lists end up with one entry per member, in slot
		// order.
		for (int i = 0; i < ability.Length; i++) {
			save_information_turn (true,pos_run[i], added_states [i],origin_states [i], finished_states [i], ability [i], runemals_to_apply [i], players_to_apply [i], removed_states [i], miss_targets [i], values [i], life [i], target_states [i]);
		}
		Information_turn.Instance.Died_user_runemals = Died_user_runemals;


		// Enemy lists are reset only after the player side is fully stored.
		Information_turn.Instance.Abilities_from_enemy = new List<Ability>();
		Information_turn.Instance.Added_states_runemals_from_enemy = new List<List<Runemal.enum_type_state>> ();
		Information_turn.Instance.Origin_runemals_from_enemy = new List<int>();
		Information_turn.Instance.Finished_states_runemals_from_enemy = new List<List<Runemal.enum_type_state>> ();
		Information_turn.Instance.Origin_state_runemals_from_enemy = new List<List<Information_turn_origin_state>>();
		Information_turn.Instance.Target_runemals_from_enemy = new List<int[]>();
		Information_turn.Instance.Target_players_from_enemy = new List<int[]>();
		Information_turn.Instance.Removed_states_target_from_enemy = new List<List<Runemal.enum_type_state>[]>();
		Information_turn.Instance.Miss_target_from_enemy = new List<bool[]>();
		Information_turn.Instance.Target_state_runemals_from_enemy = new List<List<Runemal.enum_type_state>[]>();
		Information_turn.Instance.Values_target_runemals_from_enemy = new List<int?[]>();
		Information_turn.Instance.Life_target_runemal_ability_from_enemy = new List<int[]>();

		// One entry per enemy in the current combat, in slot order.
		for (int i = 0; i < enemy_ability.Length; i++) {
			save_information_turn (false,enemy_pos_run[i], enemy_added_states [i],enemy_origin_states [i], enemy_finished_states [i], enemy_ability [i], enemy_runemals_to_apply [i], enemy_players_to_apply [i], enemy_removed_states [i], enemy_miss_targets [i], enemy_values [i], enemy_life [i], enemy_target_states [i]);
		}
		Information_turn.Instance.Died_enemies_runemals = Died_enemies_runemals;

		Information_turn.Instance.Time_reference = Time_reference;
	}
	/// <summary>
	/// Appends one value to each of twelve lists on the chosen side, all in the same order, so the
	/// same index in any list describes the same action. Adding or removing a list here also needs
	/// the matching reset in ActualizaDatos.
	/// </summary>
	private void save_information_turn(bool team, int origin_runemal, List<Runemal.enum_type_state> added_states, List<Information_turn_origin_state> origin_states, List<Runemal.enum_type_state> finished_states, Ability ability, int[] runemals_to_apply, int[] players_to_apply, List<Runemal.enum_type_state>[] removed_states, bool[] miss_targets, int?[] values, int[] life, List<Runemal.enum_type_state>[] target_states)
	{
		// True writes the user lists and false the enemy lists, so both branches must add to
		// matching lists.
		if (team) {
			Information_turn.Instance.Origin_runemals_from_user.Add (origin_runemal);
			Information_turn.Instance.Added_states_runemals_from_user.Add (added_states);
			Information_turn.Instance.Origin_state_runemals_from_user.Add (origin_states);
			Information_turn.Instance.Finished_states_runemals_from_user.Add (finished_states);
			Information_turn.Instance.Abilities_from_user.Add (ability);
			Information_turn.Instance.Target_runemals_from_user.Add (runemals_to_apply);
			Information_turn.Instance.Target_players_from_user.Add (players_to_apply);
			Information_turn.Instance.Removed_states_target_from_user.Add (removed_states);
			Information_turn.Instance.Miss_target_from_user.Add (miss_targets);
			Information_turn.Instance.Values_target_runemals_from_user.Add (values);
			Information_turn.Instance.Life_target_runemal_ability_from_user.Add (life);
			Information_turn.Instance.Target_state_runemals_from_user.Add (target_states);
		} else {
			Information_turn.Instance.Origin_runemals_from_enemy.Add (origin_runemal);
			Information_turn.Instance.Added_states_runemals_from_enemy.Add (added_states);
			Information_turn.Instance.Origin_state_runemals_from_enemy.Add (origin_states);
			Information_turn.Instance.Finished_states_runemals_from_enemy.Add(finished_states);
			Information_turn.Instance.Abilities_from_enemy.Add (ability);
			Information_turn.Instance.Target_runemals_from_enemy.Add (runemals_to_apply);
			Information_turn.Instance.Target_players_from_enemy.Add (players_to_apply);
			Information_turn.Instance.Removed_states_target_from_enemy.Add (removed_states);
			Information_turn.Instance.Miss_target_from_enemy.Add (miss_targets);
			Information_turn.Instance.Values_target_runemals_from_enemy.Add (values);
			Information_turn.Instance.Life_target_runemal_ability_from_enemy.Add (life);
			Information_turn.Instance.Target_state_runemals_from_enemy.Add (target_states);
		}
	}
}
