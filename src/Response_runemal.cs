/*
 * Carries one runemal's server data and moves it into client Runemal objects. createRunemal always
 * builds a new instance. updateDataStartQuest and login instead look the runemal up by its id
 * string in the shared Runemals dictionary, create and add it if absent, then overwrite its fields
 * from this response. login also refreshes experience, evolution and sell-price fields, while
 * updateDataStartQuest also replaces the description and states.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
/*
 * Clase para obtener los datos del servidor
 * */
public class Response_runemal {

	public Response_runemal() {
	}

	public int User_runemal_id {
		get;
		set;
	}

    public int Runemal_id
    {
        get;
        set;
    }

    public string Name
    {
        get;
        set;
    }

    public string Description
    {
        get;
        set;
    }

	public Element_enum.element Element {
		get;
		set;
	}

    public int Rarity
    {
        get;
        set;
    }

    public int Sell_price
    {
        get;
        set;
    }

    public int Level
    {
        get;
        set;
    }

    public int Max_experience
    {
        get;
        set;
    }


    public int Experience
    {
        get;
        set;
    }

    public int Coins_to_evolve
    {
        get;
        set;
    }

    public int Evolves
    {
        get;
        set;
    }

    public int Max_hp
    {
        get;
        set;
    }

    public int Hp
    {
        get;
        set;
    }

    public DateTime Time_hp
    {
        get;
        set;
    }

    public int Defense
    {
        get;
        set;
    }

    public Response_ability[] Abilities
    {
        get;
        set;
    }



    public bool Is_defending
    {
        get;
        set;
    }
    


    public List<Runemal.enum_type_state> States
    {
        get;
        set;
    }
    

	
	public bool Is_from_friend {
		get;
		set;
	}
	
	public string Uuid_from_friend {
		get;
		set;
	}




    /// <summary>
    /// Each Response_ability becomes an Ability in the same order, and the other fields pass
    /// straight to the full Runemal constructor. The result is not added to any dictionary.
    /// </summary>
    public Runemal createRunemal()
    {
        Ability[] abilities = new Ability[this.Abilities.Length];
        for (int i = 0; i < this.Abilities.Length; i++)
        {
            abilities[i] = this.Abilities[i].createAbility();
        }

        return new Runemal (
            this.User_runemal_id,
            this.Runemal_id,
			this.Name,
			this.Description,
			this.Element,
            this.Rarity,
			this.Sell_price,
			this.Level,
			this.Coins_to_evolve ,
            this.Max_hp,
            this.Hp,
			this.Time_hp,
            this.Defense,
            abilities,
            this.Is_defending,
            this.States,
			this.Is_from_friend,
			this.Uuid_from_friend
			
            );
    }

    /// <summary>
    /// Keeps one Runemal per user runemal id. An existing dictionary entry is reused, so references
    /// held elsewhere, such as in Team, see the new values.
    /// </summary>
    public void updateDataStartQuest()
    {

        Runemal r;


        if (Singleton<Runemals>.Instance.Dictionary_runemals.ContainsKey(this.User_runemal_id.ToString ()))
        {
            r = Singleton<Runemals>.Instance.Dictionary_runemals[this.User_runemal_id.ToString()];
            
        }
        else
        {
            Ability[] abilities = new Ability[this.Abilities.Length];
            for (int i = 0; i < this.Abilities.Length; i++)
            {
                abilities[i] = this.Abilities[i].createAbility();
            }

            // This shorter constructor takes fewer fields. The lines after the if set the shared
            // fields for both new and reused entries.
            r = new Runemal(
            this.User_runemal_id,
            this.Runemal_id,
            this.Name,
            this.Description,
            this.Element,
            this.Level,
            this.Max_hp,
            this.Hp,
            this.Time_hp,
            this.Defense,
            abilities,
            this.States);

            Singleton<Runemals>.Instance.Dictionary_runemals.Add(
            r.User_runemal_id.ToString(),
            r);
        }


        r.Description = this.Description;
        r.States = this.States;
        // Abilities are always rebuilt, even for a runemal just built, so new and reused entries
        // end with freshly created ability objects.
        r.Abilities = new Ability[ this.Abilities.Length];
        for (int i = 0; i < this.Abilities.Length; i++)
        {
            r.Abilities [i] = this.Abilities [i].createAbility ();
        }

        // With exactly six abilities the sixth is marked as top; with any other count none is
        // marked.
        if(r.Abilities.Length == 6)
        {
            r.Abilities [5].Is_top = true;
        }
        
        r.Level = this.Level;
        r.Element = this.Element;
        // Called after Element is assigned, so it works from the new element.
        r.setElementStuff();

        // Server Max_hp goes into Default_hp_level; Hp and Time_hp are copied as sent.
        r.Default_hp_level = this.Max_hp;
        r.Hp = this.Hp;
        r.Time_hp = this.Time_hp;
        r.User_runemal_id = this.User_runemal_id;
        r.Defense = this.Defense;
        r.Runemal_id = this.Runemal_id;
        r.Name = this.Name;



    }

    /// <summary>
    /// Same lookup-or-create flow as updateDataStartQuest, used by the login, first-team, evolve
    /// and fountain responses.
    /// </summary>
    public void login()
    {

       


        Runemal r;

        
        // Evolucionó -- dio resurrect a un runemal del bando enemigo
        if (Singleton<Runemals>.Instance.Dictionary_runemals.ContainsKey(this.User_runemal_id.ToString()))
        {
            r = Singleton<Runemals>.Instance.Dictionary_runemals[this.User_runemal_id.ToString()];
            
        }
        else
        {

            Ability[] abilities = new Ability[this.Abilities.Length];
            for (int i = 0; i < this.Abilities.Length; i++)
            {
                // The constructor gets abilities from createAbilityLogin; the loop after the if
                // then replaces r.Abilities with createAbility results.
                abilities[i] = this.Abilities[i].createAbilityLogin();
            }
            r = new Runemal(
            this.User_runemal_id,
            this.Runemal_id,
			this.Name,
			this.Element,
            this.Level,
			this.Max_experience,
			this.Experience,
            this.Max_hp,
            this.Hp,
			this.Time_hp,
            this.Defense,
            abilities,
			this.Coins_to_evolve,
			this.Evolves,
			this.Sell_price
			);
                

            Singleton<Runemals>.Instance.Dictionary_runemals.Add(
            r.User_runemal_id.ToString(),
            r);

        }

		r.Abilities = new Ability[ this.Abilities.Length];
		for (int i = 0; i < this.Abilities.Length; i++)
		{
			r.Abilities [i] = this.Abilities [i].createAbility ();
		}
		// Same six-ability rule as updateDataStartQuest: only a sixth ability is marked top.
		if(r.Abilities.Length == 6)
		{
			r.Abilities [5].Is_top = true;
		}
		r.Max_experience = this.Max_experience;
		r.Experience = this.Experience;
		r.Coins_to_evolve = this.Coins_to_evolve;
		r.Evolves = this.Evolves;
		r.Sell_price = this.Sell_price;
		 r.Level = this.Level;
		r.Element = this.Element;
		// Runs after Element is set, as in updateDataStartQuest.
		r.setElementStuff();
		r.Default_hp_level = this.Max_hp;
		r.Hp = this.Hp;
		r.Time_hp = this.Time_hp;
		r.User_runemal_id = this.User_runemal_id;
		r.Defense = this.Defense;
		r.Runemal_id = this.Runemal_id;
		r.Name = this.Name;
	
    }



}
