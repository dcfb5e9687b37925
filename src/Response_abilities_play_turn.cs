/*
 * Holds one ability use from a turn response: who ran it, its targets, and the states it added,
 * finished or produced at its origin. The origin states can be turned into
 * Information_turn_origin_state objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class Response_abilities_play_turn{


    public int Player
    {
        get;
        set;
    }

    public int Pos_run
    {
        get;
        set;
    }

    public int Ability
    {
        get;
        set;
    }

    public Response_target[] Target
    {
        get;
        set;
    }
    
    public List<Runemal.enum_type_state> Added_states;

    public List<Response_origin_states_play_turn> Origin_states;

    public List<Runemal.enum_type_state> Finished_states;

    /// <summary>
    /// Builds a new list with one entry per element of Origin_states, passing state, prefab name,
    /// value and life-after in that order. An empty Origin_states gives an empty list, and a null
    /// one throws.
    /// </summary>
    public List<Information_turn_origin_state> create_information_turn_origin_state()
    {
        List<Information_turn_origin_state> lti = new List<Information_turn_origin_state>();
        foreach (Response_origin_states_play_turn rst in Origin_states)
        {
            lti.Add(new Information_turn_origin_state(rst.State, rst.Name_prefab_state, rst.Value_state, rst.Life_after_state));
        }
        return lti;
    }
}
