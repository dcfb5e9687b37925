/*
 * Replaces the Quests singleton's quest array with the one received from the server.
 */
using UnityEngine;

public class Response_list_quests{


    public Quest[] array_quests
    {
        get;
        set;
    }

    public void ActualizaDatos()
    {
        Singleton<Quests>.Instance.Array_quests = this.array_quests;
    }



}
