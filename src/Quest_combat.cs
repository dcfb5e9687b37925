/// <summary>
/// Empty class with only a parameterless constructor and no data.
/// </summary>
public class Quest_combat
{
    public Quest_combat()
    {}
}
