/// <summary>
/// User_runemal_id must be a key in the local runemal dictionary.
/// </summary>
public class Request_evolve_runemal {

	public Request_evolve_runemal(){}
	
	/*Auth de quien hace el request*/
	public Request_auth Auth { get; set;}
	/*ID del runemal del usuario*/
	public int User_runemal_id { get; set;}
}
