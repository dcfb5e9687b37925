/// <summary>
/// Carries only auth; the server tracks the current combat.
/// </summary>
public class Request_next_combat {

	public Request_next_combat(){}
	
	/*Auth de quien hace el request*/
	public Request_auth Auth { get; set;}
}
