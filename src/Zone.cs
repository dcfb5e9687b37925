/// <summary>
/// State of one map zone as the server sends it.
/// </summary>
public class Zone
{
	public bool Unlocked { get; set; }
	public bool Has_new { get; set; }
}
