/*
 * Names one target of a chosen ability by player number and position, both set by the constructor.
 */
using UnityEngine;

public class Request_target{


    public Request_target(int player, int pos_run)
    {
        Player = player;
        Pos_run = pos_run;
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


}
