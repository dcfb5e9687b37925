/// <summary>
/// Zone is also used as the analytics event suffix after listing.
/// </summary>
public class Request_list_quests {

	public Request_list_quests(){}

	/*Auth de quien hace el request*/
	public Request_auth Auth { get; set;}
	/*Zona de la cual se quiere la ista de misiones*/
	public int Zone { get; set;}
}
