/// <summary>
/// Credentials of the player; the member names are the server's JSON names.
/// </summary>
public class Auth_data
{
	public string uuid { get; set; }
	public string pass { get; set; }
}
