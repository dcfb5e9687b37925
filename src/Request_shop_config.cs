/// <summary>
/// Carries only auth; the reply describes which products to show.
/// </summary>
public class Request_shop_config {

	public Request_shop_config(){}
	
	/*Auth de quien hace el request*/
	public Request_auth Auth { get; set;}
}
