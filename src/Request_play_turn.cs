/*
 * Bundles a turn request: the list of chosen abilities, the five energy counts and the auth data.
 */
using UnityEngine;
using System.Collections.Generic;

public class Request_play_turn{


    public List<Request_choosed_ability> Choosed_abilities
    {
        get;
        set;
    }

    public Response_request_energy Energy
    {
        get;
        set;
    }

    public Request_auth Auth
    {
        get;
        set;
    }
}
