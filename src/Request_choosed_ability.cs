/*
 * Carries one ability choice for a turn request: the player and position that runs it, the ability
 * number, and its targets, each given by player and position.
 */
using UnityEngine;

public class Request_choosed_ability{

    public Request_choosed_ability(int player, int pos_run, int ability, Request_target[]target)
    {
        Player = player;
        Pos_run = pos_run;
        Ability = ability;
        Target = target;
    }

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

    public Request_target[] Target
    {
        get;
        set;
    }


}
