/// <summary>
/// Wraps one quest array behind a property; the protected constructor stops direct construction
/// outside subclasses.
/// </summary>
public class Quests : Singleton<Quests>
{
    Quest[] array_quests;

    protected Quests()
    {}

    public Quest[] Array_quests
    {
        get { return array_quests; }
        set { array_quests = value; }
    }
}
