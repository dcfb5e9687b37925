/*
 * Holds coin, crystal and energy amounts plus a special requirement value, all exposed through
 * plain get/set properties with no range checks.
 */
using UnityEngine;

public class Requirement
{
    public enum enum_special_requirement
    {
        FIRST_SPECIAL_REQUIREMENT,
        SECOND_SPECIAL_REQUIREMENT,
    };

    int coins, crystals, energy;

    /// <summary>
    /// The constructor does not set this, so it starts at FIRST_SPECIAL_REQUIREMENT, the enum's
    /// zero value, until the setter assigns another.
    /// </summary>
    enum_special_requirement special_requirement;


    public Requirement(int coins, int crystals, int energy)
    {
        this.coins = coins;
        this.crystals = crystals;
        this.energy = energy;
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

    public int Energy
    {
        get { return energy; }
        set { energy = value; }
    }

    public enum_special_requirement Special_requirement
    {
        get { return special_requirement; }
        set { special_requirement = value; }
    }
}
