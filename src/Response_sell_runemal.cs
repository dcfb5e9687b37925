/*
 * Applies a sale. The coin balance and story step are set, and the sold runemal is dropped from
 * the shared dictionary and, if present, from the team.
 */
using UnityEngine;
using System.Collections.Generic;

public class Response_sell_runemal{


    public int Coins
    {
        get;
        set;
    }

    public int User_runemal_id
    {
        get;
        set;
    }

    public int story_mode_step
    {
        get;
        set;
    }

    public void ActualizaDatos()
    {

        Singleton<User>.Instance.Coins = this.Coins;
        // Remove on an id that is not in the dictionary just returns false.
        Singleton<Runemals>.Instance.Dictionary_runemals.Remove (this.User_runemal_id.ToString ());

        
        //eliminamos el runemal del equipo si es uno del equipo
        int pos_eliminated_runemal = Singleton<User>.Instance.Team.FindIndex(
            delegate(Runemal x) 
            {
                return x.User_runemal_id == this.User_runemal_id;
            }
            );

        if (pos_eliminated_runemal != -1)
        {
            Singleton<User>.Instance.Team.RemoveAt(pos_eliminated_runemal);
        }

        Singleton<User>.Instance.Story_mode_step = this.story_mode_step;
       
    }



}
