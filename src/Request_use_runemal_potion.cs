/// <summary>
/// Single-target potion request; Type 1 marks a capture potion, and the id names the runemal it is
/// used on.
/// </summary>
public class Request_use_runemal_potion {

	public Request_use_runemal_potion(){}

	/*Auth de quien hace el request*/
	public Request_auth Auth { get; set;}
	/*Tipo de poción capture 1*/
	public int Type { get; set;}
	/*Subtype de poción*/
	public int Subtype { get; set;}
	/*ID del runemal que se le aplica la poción*/
	public int User_runemal_id { get; set;}
}
