/*
 * Fills the shared runemal dictionary and the user's team from two server arrays. Team runemals
 * are built, added to the dictionary and appended to Team in order. Out-of-team ones only enter
 * the dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class Response_runemals{


    public Response_runemal[] runemals_in_team
    {
        get;
        set;
    }

    public Response_runemal[] runemals_out_team
    {
        get;
        set;
    }


    public void ActualizaDatos()
    {
        Singleton<User>.Instance.Team = new List<Runemal>(this.runemals_in_team.Length);

        for (int i = 0; i < this.runemals_in_team.Length; i++)
        {
            Runemal r = this.runemals_in_team[i].createRunemal();
            // Dictionary.Add throws on a duplicate key, so none of these ids may be in the
            // dictionary yet; login, by contrast, reuses existing entries.
            Singleton<Runemals>.Instance.Dictionary_runemals.Add(
                r.User_runemal_id.ToString(),
                r);

            Singleton<User>.Instance.Team.Add(r);
        }

        for (int i = 0; i < this.runemals_out_team.Length; i++)
        {
            Singleton<Runemals>.Instance.Dictionary_runemals.Add(
                this.runemals_out_team[i].User_runemal_id.ToString(),
                this.runemals_out_team[i].createRunemal());
        }
    }



}
