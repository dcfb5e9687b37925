/*
 * Describes one state at an ability's origin: its type, its prefab name, and an optional value and
 * life-after-state, each null when absent.
 */
using UnityEngine;

public class Response_origin_states_play_turn{

    public Runemal.enum_type_state State;
    public string Name_prefab_state;
    
    public int? Value_state
    {
        get;
        set;
    }

    
    public int? Life_after_state
    {
        get;
        set;
    }



}
