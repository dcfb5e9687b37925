/*
 * Holds experience figures returned by the server: level, the min and max experience bounds, the
 * current experience and the amount won.
 */
using UnityEngine;

public class Response_experience {
	
	public Response_experience(){
	}
	
	public int Level {
		get;
		set;
	}
	
    public int Max_experience
    {
        get;
        set;
    }

    public int Experience
    {
        get;
        set;
    }

    public int Experience_won
    {
        get;
        set;
    }
	
	
	public int Min_experience {
		get;
		set;
	}
	
}
