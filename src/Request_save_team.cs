/// <summary>
/// Team holds user runemal ids, in the order to be saved.
/// </summary>
public class Request_save_team {

	public Request_save_team(){}

	/*Auth de quien hace el request*/
	public Request_auth Auth { get; set;}
	/*Array con los ids de los runemales del usuario a guardar en el equipo*/
	public int[] Team { get; set; }
}
