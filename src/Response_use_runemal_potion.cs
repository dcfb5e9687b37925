/*
 * Applies potion results to runemals in the shared dictionary. The single form sets one runemal's
 * hp and time. The multiple form gives each listed runemal its own hp and all of them one shared
 * time. Both then replace the object inventory and pass won achievements to SocialManager.
 */
using UnityEngine;
using System;

public class Response_use_runemal_potion{


    public int User_runemal_id
    {
        get;
        set;
    }
	
	public int Hp {
		get;
		set;
	}
	
	public DateTime Time_hp {
		get;
		set;
	}


    public Runemals_object[] Objects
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

        // The dictionary indexer throws KeyNotFoundException if the id is not loaded. The object
        // is changed in place, so Team references see the new hp.
        Runemal r = Singleton<Runemals>.Instance.Dictionary_runemals[ this.User_runemal_id.ToString()];
        r.Hp = this.Hp;
		r.Time_hp = Time_hp;
        Singleton<Runemals_objects>.Instance.Array_objects = this.Objects;

        Array.ForEach(this.achievements_won, 
			achievement_won => Singleton<SocialManager>.Instance.createAchievement( achievement_won ) );
    }



}

public class Response_use_runemal_potion_multiple{
	
	
	public Runemal_id_live[] User_runemals
	{
		get;
		set;
	}
	
	public DateTime Time_hp {
		get;
		set;
	}
	
	
	public Runemals_object[] Objects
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


        // Each entry pairs an id with its new hp. A missing id throws before the inventory and
        // achievements are updated.
        for (int i = 0; i < this.User_runemals.Length; i++)
        {
            Runemal r = Singleton<Runemals>.Instance.Dictionary_runemals[ this.User_runemals[i].User_runemal_id.ToString() ];
            r.Hp = this.User_runemals[i].Hp;
            r.Time_hp = this.Time_hp;
        }



		Singleton<Runemals_objects>.Instance.Array_objects = this.Objects;

		Array.ForEach(this.achievements_won, 
			achievement_won => Singleton<SocialManager>.Instance.createAchievement( achievement_won ) );
	}
	
	
}
/// <summary>
/// One id and hp pair, used by the multiple-potion response.
/// </summary>
public class Runemal_id_live{
	public Runemal_id_live()
	{}
	
	public int User_runemal_id {
		get;
		set;
	}
	
	public int Hp {
		get;
		set;
	}
}
