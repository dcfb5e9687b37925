/// <summary>
/// Fountain offer; the captured runemal is returned in the reply.
/// </summary>
public class Request_offer_fountain {

	public Request_offer_fountain(){}
	
	/*Auth de quien hace el request*/
	public Request_auth Auth { get; set;}
	/*ID transaccion*/
	public string TransactionID { get; set;}
}
