/*
 * Plain data holder for one quest, covering costs, story step, zone, background, expiry, combat
 * count, opening and closing stories, possible rewards and progress flags. Everything is a
 * settable property with no validation, and only isQuestOfStory computes anything.
 */
using System;
using UnityEngine;

public class Quest
{
    public enum enum_background_quest
    {
        /// <summary>
        /// Numbering starts at 1, so a Quest whose Background_quest was never set holds 0, which
        /// matches no named value; the later members follow as 2 through 6.
        /// </summary>
        BEACH = 1,
        FOREST,
        VOLCAN,
        MONTAIN,
        SWAMP,
        RIVER,
    };

    public const int SPECIAL_QUEST = 99;

    public Quest()
    {}

    public int Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }

    public Requirement Requirements { get; set; }
    public int Type_quest { get; set; }

    public int Story_mode_step { get; set; }
    public int Zone { get; set; }
    public enum_background_quest Background_quest { get; set; }

    public bool Can_expire { get; set; }
    public DateTime Expire_at { get; set; }

    public int Num_combats { get; set; }
    public Combat Combat { get; set; }
    public Story Start_story { get; set; }
    public Story End_story { get; set; }

    public bool Is_new { get; set; }
    public bool Already_completed { get; set; }

    public int Dificulty { get; set; }

    public Possible_reward[] pr { get; set; }

    public bool isQuestOfStory()  // Id = 0, 12, 23, 34, 45, 56
    {
        if(Id == 0 || Id == 12 || Id == 23 || Id == 34 || Id == 45 || Id == 56)
            return true;
        else
            return false;
    }
}
