/*
 * Overwrites the user's coin total with the balance sent by the server.
 */
using UnityEngine;

public class Response_reward_coins{


    public int Coins
    {
        get;
        set;
    }

    public void ActualizaDatos()
    {
        Singleton<User>.Instance.Coins = this.Coins;
    }



}
