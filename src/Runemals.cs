using System.Collections.Generic;

/// <summary>
/// Every runemal of the player, keyed by User_runemal_id.ToString(); the team holds the same
/// objects.
/// </summary>
public class Runemals : Singleton<Runemals>
{
	private Dictionary<string, Runemal> dictionary_runemals = new Dictionary<string, Runemal>();

	public Dictionary<string, Runemal> Dictionary_runemals
	{
		get { return dictionary_runemals; }
	}
}
