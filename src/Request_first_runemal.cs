/// <summary>
/// Request for the starting runemal; Selected is the player's choice.
/// </summary>
public class Request_first_runemal {

	public Request_first_runemal(){}

	/*Auth de quien hace el request*/
	public Request_auth Auth { get; set;}
	/*Numero del runemal seleccionado por el jugador*/
	public int Selected { get; set;}
}
