/// <summary>
/// Carries only auth; the whole user state comes back in the reply.
/// </summary>
public class Request_login {

	public Request_login(){}
	
	/*Auth de quien hace el request*/
	public Request_auth Auth { get; set;}
}
