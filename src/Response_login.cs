/*
 * Loads the whole login response into client singletons. ActualizaDatos copies the user's
 * currencies, energy, experience, profile, objects and auth data. It also copies regeneration
 * timings, the fountain cost, unlocked zones and the tutorial step, and it rebuilds the team. Each
 * team and out-of-team runemal goes through login, which adds it to the shared dictionary or
 * refreshes the existing entry. Last, it stores the server's reference time and the offset in
 * seconds between the device's UTC clock and that time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Response_login{


    public int coins
    {
        get;
        set;
    }

    public int crystals
    {
        get;
        set;
    }

    public int daily_login_count
    {
        get;
        set;
    }

    public int Energy
    {
        get;
        set;
    }

    public int Max_energy
    {
        get;
        set;
    }

    public DateTime Time_Energy
    {
        get;
        set;
    }

    public int Energy_Charging_Time
    {
        get;
        set;
    }

    public int experience
    {
        get;
        set;
    }

    public int max_experience
    {
        get;
        set;
    }

    public int level
    {
        get;
        set;
    }

    public string nick
    {
        get;
        set;
    }

    public int story_mode_step
    {
        get;
        set;
    }

    public Runemals_object[] objects
    {
        get;
        set;
    }

    public string verification_code
    {
        get;
        set;
    }

    public Auth_data auth_data
    {
        get;
        set;
    }

    public int Min_value_sell_runemal;

    public Response_runemal[] Team
    {
        get;
        set;
    }
    public Response_runemal[] Out_of_team
    {
        get;
        set;
    }

	public int Life_refill_time
	{
		get;
		set;
	}
	
	public int Revive_time
	{
		get;
		set;
	}

    public int Cost_offer_fountain
    {
        get;
        set;
    }

    public User.Tutorial_step_enum Tutorial_step
    {
        get;
        set;
    }

    public Zone[] Zones_unlock;
	
	public DateTime Time_reference
	{
		get;
		set;
	}


    public void ActualizaDatos()
    {
        

        Singleton<User>.Instance.Min_value_sell_runemal = this.Min_value_sell_runemal;




        // Clears the RegenerationHp started-quest flag on every login.
        Singleton<RegenerationHp>.Instance.StartedQuest = false;

        Singleton<User>.Instance.Coins = this.coins;
        Singleton<User>.Instance.Crystals = this.crystals;
        Singleton<User>.Instance.Daily_Login_Count = this.daily_login_count;
        Singleton<User>.Instance.Energy = this.Energy;
        Singleton<User>.Instance.Max_energy = this.Max_energy;
        Singleton<User>.Instance.Time_Energy = this.Time_Energy;
        Singleton<User>.Instance.Energy_Charging_Time = this.Energy_Charging_Time;
        Singleton<User>.Instance.Experience = experience;
        Singleton<User>.Instance.Max_experience = max_experience;
        Singleton<User>.Instance.Level = level;
        Singleton<User>.Instance.Nick = nick;
        Singleton<User>.Instance.Story_mode_step = story_mode_step;
        Singleton<Runemals_objects>.Instance.Array_objects = objects;
        Singleton<User>.Instance.Verification_code = verification_code;
        Singleton<User>.Instance.Auth_data = auth_data;

        // The team list is replaced, not merged. Team entries are the dictionary instances, so
        // later edits through either reference change the same object.
        Singleton<User>.Instance.Team = new List<Runemal>(Team.Length);

        for (int i = 0; i < this.Team.Length; i++) 
        {
            this.Team[i].login();
            Singleton<User>.Instance.Team.Add(
                Singleton<Runemals>.Instance.Dictionary_runemals[ this.Team[i].User_runemal_id.ToString() ]);
        }

        // Out-of-team runemals only enter the dictionary; they are never added to Team.
        for (int i = 0; i < this.Out_of_team.Length; i++) 
        {
            this.Out_of_team[i].login();
        }

		Singleton<RegenerationHp>.Instance.Life_refill_time = this.Life_refill_time;
		Singleton<RegenerationHp>.Instance.Revive_time = this.Revive_time;
        Singleton<User>.Instance.Cost_offer_fountain = this.Cost_offer_fountain;
        Singleton<Zones>.Instance.Array_zones = this.Zones_unlock;

        Singleton<User>.Instance.Tutorial_step = this.Tutorial_step;

		Singleton<User>.Instance.Date_offset = this.Time_reference;
		// Offset is device UTC now minus the server reference time, in whole seconds: a reference
		// 90.4 s behind the device gives 90. ToUniversalTime treats an unspecified-kind time as
		// local. Convert.ToInt32 rounds to nearest, with ties to even, and throws on int overflow.
		Singleton<User>.Instance.seconds_offset = Convert.ToInt32((DateTime.UtcNow - this.Time_reference.ToUniversalTime()).TotalSeconds);
	
    }



}
