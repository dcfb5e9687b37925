/// <summary>
/// Groups coin, crystal and experience amounts with a story step increase. The constructor sets all
/// four, and each can then be read and overwritten through its own property, with no checks on
/// negative or overflowing values.
/// </summary>
public class Reward
{
    int coins, crystals, experience;
    int story_step_increase;  // Sumas a tu step en el story mode

    public Reward(int coins, int crystals, int experience, int story_step_increase)
    {
        this.coins = coins;
        this.crystals = crystals;
        this.experience = experience;

        this.story_step_increase = story_step_increase;
    }

    public int Coins
    {
        get { return coins; }
        set { coins = value; }
    }

    public int Crystals
    {
        get { return crystals; }
        set { crystals = value; }
    }

    public int Experience
    {
        get { return experience; }
        set { experience = value; }
    }

    public int Story_step_increase
    {
        get { return story_step_increase; }
        set { story_step_increase = value; }
    }
} 
