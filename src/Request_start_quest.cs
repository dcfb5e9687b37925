/// <summary>
/// Team order matters: runemals are created in combat in array order, so reordering the array
/// changes their combat positions.
/// </summary>
public class Request_start_quest {

	public Request_start_quest(){}

	/*Auth de quien hace el request*/
	public Request_auth Auth { get; set;}
	/*ID de la mision que se quiere iniciar*/
	public int Idquest { get; set;}
	/*Zona en la que se encuentra la mision*/
	public int Zone { get; set;}
	/*Array con los ids de los runemales del usuario*/
	/*los runemales deben de estar en orden tal y como 
	se quiere que se creen en el combate*/
	public int[] Team { get; set; }
}
