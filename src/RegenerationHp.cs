/// <summary>
/// HP regeneration settings from login. While no quest is started, a runemal at 0 HP stays dead
/// for Revive_time seconds after its Time_hp, and HP comes back at the full life per
/// Life_refill_time seconds (see Runemal.Hp).
/// </summary>
public class RegenerationHp : Singleton<RegenerationHp>
{
	public bool StartedQuest { get; set; }
	public int Life_refill_time { get; set; }
	public int Revive_time { get; set; }
}
