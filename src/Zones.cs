/// <summary>
/// The map zones of the player, in the order of the map's children.
/// </summary>
public class Zones : Singleton<Zones>
{
	public Zone[] Array_zones { get; set; }
}
