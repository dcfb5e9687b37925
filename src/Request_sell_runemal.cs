/// <summary>
/// The id must still be in the local dictionary when the reply arrives.
/// </summary>
public class Request_sell_runemal {

	public Request_sell_runemal(){}
	
	/*Auth de quien hace el request*/
	public Request_auth Auth { get; set;}
	/*ID del runemal del usuario*/
	public int User_runemal_id { get; set;}
}
