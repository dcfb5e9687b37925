/// <summary>
/// Subtype 1 is a normal capture rune; any other value is treated as special.
/// </summary>
public class Request_capture_runemal {

	public Request_capture_runemal(){}
	
	/*Auth de quien hace el request*/
	public Request_auth Auth { get; set;}
	/*Tipo de captura, normal 1, cualquier otro especial*/
	public int Subtype { get; set;}
	/*TransactionID*/
	public string TransactionID { get; set;}
}
