/*
 * Holds five energy counts, one per colour, all set by the constructor. Request_play_turn carries
 * it as the energy of a turn request.
 */
using UnityEngine;

public class Response_request_energy{
	

    public Response_request_energy(int green, int blue, int red, int white, int black)
    {
        this.Green = green;
        this.Blue = blue;
        this.Red = red;
        this.White = white;
        this.Black = black;
    }

    public int Green
    {
        get;
        set;
    }

    public int Blue
    {
        get;
        set;
    }

    public int Red
    {
        get;
        set;
    }

    public int White
    {
        get;
        set;
    }

    public int Black
    {
        get;
        set;
    }






}
