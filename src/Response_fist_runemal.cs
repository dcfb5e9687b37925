/*
 * Rebuilds the user's team from a server list. Each entry is logged into the shared runemal
 * dictionary, and that dictionary's instance is appended, in server order.
 */
using UnityEngine;
using System.Collections.Generic;

public class Response_fist_runemal{


    public Response_runemal[] Team
    {
        get;
        set;
    }

    public void ActualizaDatos()
    {
        Singleton<User>.Instance.Team = new List<Runemal>(Team.Length);

        for (int i = 0; i < this.Team.Length; i++) 
        {
            this.Team[i].login();
            Singleton<User>.Instance.Team.Add(
                Singleton<Runemals>.Instance.Dictionary_runemals[ this.Team[i].User_runemal_id.ToString() ]);
        }
    }



}
