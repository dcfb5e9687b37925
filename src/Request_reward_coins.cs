/// <summary>
/// Carries only auth; the coin amount is decided on the server.
/// </summary>
public class Request_reward_coins {

	public Request_reward_coins(){}
	
	/*Auth de quien hace el request*/
	public Request_auth Auth { get; set;}
}
