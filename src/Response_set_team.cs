/*
 * After a team change, only the story mode step returned by the server is written back to the
 * user.
 */
using UnityEngine;

public class Response_set_team{


    public int story_mode_step
    {
        get;
        set;
    }

    public void ActualizaDatos()
    {
        

        Singleton<User>.Instance.Story_mode_step = this.story_mode_step;
    }



}
