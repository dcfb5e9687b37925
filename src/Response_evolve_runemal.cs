/*
 * Applies an evolution result to client state. Coins are set and the old runemal leaves the shared
 * dictionary. The evolved one is then added or refreshed through login and takes the old team
 * slot. It is flagged as new, and the tutorial and story steps and won achievements follow.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Response_evolve_runemal{


    public int Coins
    {
        get;
        set;
    }

    public int Removed_user_runemal_id
    {
        get;
        set;
    }

    public Response_runemal Evolved_runemal
    {
        get;
        set;
    }

    public int story_mode_step
    {
        get;
        set;
    }

    public User.Tutorial_step_enum Tutorial_step
    {
        get;
        set;
    }

    public SocialAchievements.RunemalAchievement[] achievements_won
    {
        get;
        set;
    }

    public void ActualizaDatos()
    {
        Singleton<User>.Instance.Coins = this.Coins;
        
        // Removal comes before login, so the evolved runemal is looked up by its own id. Remove on
        // a missing key does nothing.
        Singleton<Runemals>.Instance.Dictionary_runemals.Remove (this.Removed_user_runemal_id.ToString ());

        Evolved_runemal.login();

        // Finds the team slot that still holds the removed runemal. A result of -1 means it was
        // not in the team, and the team is then left as is.
        int pos_eliminated_runemal = Singleton<User>.Instance.Team.FindIndex(
            delegate(Runemal x)
            {
                return x.User_runemal_id == this.Removed_user_runemal_id;
            }
            );

        if (pos_eliminated_runemal != -1)
        {
			// Puts the dictionary entry that login created or updated into the old slot, so the
			// team order stays the same.
			Singleton<User>.Instance.Team[pos_eliminated_runemal] = 
				Singleton<Runemals>.Instance.Dictionary_runemals[
					this.Evolved_runemal.User_runemal_id.ToString() ] ;
        }


        NewRunemalsPlayerPrefs.add(this.Evolved_runemal.User_runemal_id);

        Singleton<User>.Instance.Tutorial_step = this.Tutorial_step;
        Singleton<User>.Instance.Story_mode_step = this.story_mode_step;

        Array.ForEach(this.achievements_won, 
			achievement_won => Singleton<SocialManager>.Instance.createAchievement( achievement_won ) );
    }



}
