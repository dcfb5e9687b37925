/// <summary>
/// Subtype 1 is small, 2 big; analytics logs every non-1 value as big.
/// </summary>
public class Request_use_energy_potion {

	public Request_use_energy_potion(){}
	
	/*Auth de quien hace el request*/
	public Request_auth Auth { get; set;}
	/*Tipo de poción que se quiere utilizar, pequeña 1 o grande 2*/
	public int Subtype { get; set;}
}
