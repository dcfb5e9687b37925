/// <summary>
/// Same as the single potion request, except that one potion type is applied to every id in the
/// array.
/// </summary>
public class Request_use_runemal_potion_multiple {

	public Request_use_runemal_potion_multiple(){}

	/*Auth de quien hace el request*/
	public Request_auth Auth { get; set;}
	/*Tipo de poción capture 1*/
	public int Type { get; set;}
	/*Subtype de poción*/
	public int Subtype { get; set;}
	/*ids de los runemales que se le aplica la poción*/
	public int[] User_runemal_ids { get; set; }
}
