/// <summary>
/// Wrapper nesting the auth data inside each request's JSON body.
/// </summary>
public class Request_auth {

	public Request_auth(){}

	/*Auth del request*/
	public Auth_data Auth_data { get; set;}

}
