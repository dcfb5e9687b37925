/// <summary>
/// Carries only auth; the server works out which quest is ending.
/// </summary>
public class Request_end_quest {

	public Request_end_quest(){}
	
	/*Auth de quien hace el request*/
	public Request_auth Auth { get; set;}
}
