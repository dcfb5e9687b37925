/*
 * Reports the experience won by one user runemal, as an array of experience entries, and whether
 * it is still alive.
 */
using UnityEngine;

public class Response_runemal_experience {
	
	public Response_runemal_experience() {
	}
	
	public int Id_user_runemal {
		get;
		set;
	}

	public Response_experience[] Won_experience{
		get;
		set;
	}


    public bool Alive
    {
        get;
        set;
    }

	
}
