/*
 * Lists the runemal achievements and converts them to and from store IDs. idAchievementStore first
 * picks a dotted "com." ID. When the "customstore" config is empty, it replaces that ID with an
 * "ACHIEVEMENT_ID_" name, so the config decides which set comes back.
 * AchievementFromIdAchievementStore goes the other way: it always accepts the dotted IDs, and it
 * accepts the "ACHIEVEMENT_ID_" names only when the config is empty. Any unmatched string gives
 * NONE. While the config stays the same, converting a member to an ID and back returns that same
 * member.
 */
using UnityEngine;

public class SocialAchievements : MonoBehaviour {
    /// <summary>
    /// NONE is -1 and Applicant starts at 1, so the members run 1 to 26 (Librarian 25, Bard 26). No
    /// member is 0, so default(RunemalAchievement) matches no case in either method and maps to an
    /// empty ID.
    /// </summary>
    public enum RunemalAchievement
    {
        NONE = -1,
        Applicant = 1,
        Novice,
        Initiate,
        Apprentice,
        Disciple,
        Hunter,
        Sailor,
        Ranger,
        Fireman,
        Climber,
        Warlock,
        Collector,
        FishermanKing,
        Archdruid,
        FireLord,
        LightWarden,
        Darkprince,
        Expert,
        Veteran,
        Runeman,
        Healer,
        Doctor,
        Trader,
        Miner,
        Librarian,
        Bard
    }

    /// <summary>
    /// A new member needs a case in both switches here and in both switches of
    /// AchievementFromIdAchievementStore; a missing case maps that member to an empty string.
    /// </summary>
    public static string idAchievementStore(RunemalAchievement achievement)
    {
        // The empty start is what comes back for NONE and for any value outside the enum, such as
        // a cast 0, whatever the config is.
        string result = string.Empty;
        switch (achievement)
        {
            case RunemalAchievement.NONE: result = string.Empty; break;
            case RunemalAchievement.Applicant: result = "com.valririx.runemals.applicant"; break;
            case RunemalAchievement.Novice: result = "com.valririx.runemals.novice"; break;
            case RunemalAchievement.Initiate: result = "com.valririx.runemals.initiate"; break;
            case RunemalAchievement.Apprentice: result = "com.valririx.runemals.apprentice"; break;
            case RunemalAchievement.Disciple: result = "com.valririx.runemals.disciple"; break;
            case RunemalAchievement.Hunter: result = "com.valririx.runemals.hunter"; break;
            case RunemalAchievement.Sailor: result = "com.valririx.runemals.sailor"; break;
            case RunemalAchievement.Ranger: result = "com.valririx.runemals.ranger"; break;
            case RunemalAchievement.Fireman: result = "com.valririx.runemals.fireman"; break;
            case RunemalAchievement.Climber: result = "com.valririx.runemals.climber"; break;
            case RunemalAchievement.Warlock: result = "com.valririx.runemals.warlock"; break;
            case RunemalAchievement.Collector: result = "com.valririx.runemals.collector"; break;
            case RunemalAchievement.FishermanKing: result = "com.valririx.runemals.fishermanking"; break;
            case RunemalAchievement.Archdruid: result = "com.valririx.runemals.archdruid"; break;
            case RunemalAchievement.FireLord: result = "com.valririx.runemals.firelord"; break;
            case RunemalAchievement.LightWarden: result = "com.valririx.runemals.lightwarden"; break;
            case RunemalAchievement.Darkprince: result = "com.valririx.runemals.darkprince"; break;
            case RunemalAchievement.Expert: result = "com.valririx.runemals.expert"; break;
            case RunemalAchievement.Veteran: result = "com.valririx.runemals.veteran"; break;
            case RunemalAchievement.Runeman: result = "com.valririx.runemals.runeman"; break;
            case RunemalAchievement.Healer: result = "com.valririx.runemals.healer"; break;
            case RunemalAchievement.Doctor: result = "com.valririx.runemals.doctor"; break;
            case RunemalAchievement.Trader: result = "com.valririx.runemals.trader"; break;
            case RunemalAchievement.Miner: result = "com.valririx.runemals.miner"; break;
            case RunemalAchievement.Librarian: result = "com.valririx.runemals.librarian"; break;
            case RunemalAchievement.Bard: result = "com.valririx.runemals.bard"; break;
        }

        // The config is read on every call and is not cached. With an empty config, Bard returns
        // "ACHIEVEMENT_ID_BARD". With "amazon" or any other non-empty value, the first result
        // stands, so Bard returns the dotted bard ID.
        string configuration = Singleton<ConfigManager>.Instance.getConfig("customstore");
        if (configuration == string.Empty)
        {
            switch (achievement)
            {
                // NONE stays empty in both sets, so callers can test for an empty result to skip
                // it.
                case RunemalAchievement.NONE: result = string.Empty; break;
                case RunemalAchievement.Applicant: result = "ACHIEVEMENT_ID_APPLICANT"; break;
                case RunemalAchievement.Novice: result = "ACHIEVEMENT_ID_NOVICE"; break;
                case RunemalAchievement.Initiate: result = "ACHIEVEMENT_ID_INITIATE"; break;
                case RunemalAchievement.Apprentice: result = "ACHIEVEMENT_ID_APPRENTICE"; break;
                case RunemalAchievement.Disciple: result = "ACHIEVEMENT_ID_DISCIPLE"; break;
                case RunemalAchievement.Hunter: result = "ACHIEVEMENT_ID_HUNTER"; break;
                case RunemalAchievement.Sailor: result = "ACHIEVEMENT_ID_SAILOR"; break;
                case RunemalAchievement.Ranger: result = "ACHIEVEMENT_ID_RANGER"; break;
                case RunemalAchievement.Fireman: result = "ACHIEVEMENT_ID_FIREMAN"; break;
                case RunemalAchievement.Climber: result = "ACHIEVEMENT_ID_CLIMBER"; break;
                case RunemalAchievement.Warlock: result = "ACHIEVEMENT_ID_WARLOCK"; break;
                case RunemalAchievement.Collector: result = "ACHIEVEMENT_ID_COLLECTOR"; break;
                case RunemalAchievement.FishermanKing: result = "ACHIEVEMENT_ID_FISHERMANKING"; break;
                case RunemalAchievement.Archdruid: result = "ACHIEVEMENT_ID_ARCHDRUID"; break;
                case RunemalAchievement.FireLord: result = "ACHIEVEMENT_ID_FIRELORD"; break;
                case RunemalAchievement.LightWarden: result = "ACHIEVEMENT_ID_LIGHTWARDEN"; break;
                case RunemalAchievement.Darkprince: result = "ACHIEVEMENT_ID_DARKPRINCE"; break;
                case RunemalAchievement.Expert: result = "ACHIEVEMENT_ID_EXPERT"; break;
                case RunemalAchievement.Veteran: result = "ACHIEVEMENT_ID_VETERAN"; break;
                case RunemalAchievement.Runeman: result = "ACHIEVEMENT_ID_RUNEMAN"; break;
                case RunemalAchievement.Healer: result = "ACHIEVEMENT_ID_HEALER"; break;
                case RunemalAchievement.Doctor: result = "ACHIEVEMENT_ID_DOCTOR"; break;
                case RunemalAchievement.Trader: result = "ACHIEVEMENT_ID_TRADER"; break;
                case RunemalAchievement.Miner: result = "ACHIEVEMENT_ID_MINER"; break;
                case RunemalAchievement.Librarian: result = "ACHIEVEMENT_ID_LIBRARIAN"; break;
                case RunemalAchievement.Bard: result = "ACHIEVEMENT_ID_BARD"; break;
            }
        }
        return result;
    }
    /// <summary>
    /// The input is compared as a whole, case-sensitive string; trimmed, upper-cased or partial IDs
    /// do not match.
    /// </summary>
    public static RunemalAchievement AchievementFromIdAchievementStore(string achievement)
    {
        // NONE is the fallback for every unknown string. A null string matches no case, because a
        // switch on null without a matching case just falls through, so null also returns NONE.
        RunemalAchievement result = RunemalAchievement.NONE;
        switch (achievement)
        {
          
            case "com.valririx.runemals.applicant": result = RunemalAchievement.Applicant; break;
            case "com.valririx.runemals.novice": result = RunemalAchievement.Novice; break;
            case "com.valririx.runemals.initiate": result = RunemalAchievement.Initiate; break;
            case "com.valririx.runemals.apprentice": result = RunemalAchievement.Apprentice; break;
            case "com.valririx.runemals.disciple": result = RunemalAchievement.Disciple; break;
            case "com.valririx.runemals.hunter": result = RunemalAchievement.Hunter; break;
            case "com.valririx.runemals.sailor": result = RunemalAchievement.Sailor; break;
            case "com.valririx.runemals.ranger": result = RunemalAchievement.Ranger; break;
            case "com.valririx.runemals.fireman": result = RunemalAchievement.Fireman; break;
            case "com.valririx.runemals.climber": result = RunemalAchievement.Climber; break;
            case "com.valririx.runemals.warlock": result = RunemalAchievement.Warlock; break;
            case "com.valririx.runemals.collector": result = RunemalAchievement.Collector; break;
            case "com.valririx.runemals.fishermanking": result = RunemalAchievement.FishermanKing; break;
            case "com.valririx.runemals.archdruid": result = RunemalAchievement.Archdruid; break;
            case "com.valririx.runemals.firelord": result = RunemalAchievement.FireLord; break;
            case "com.valririx.runemals.lightwarden": result = RunemalAchievement.LightWarden; break;
            case "com.valririx.runemals.darkprince": result = RunemalAchievement.Darkprince; break;
            case "com.valririx.runemals.expert": result = RunemalAchievement.Expert; break;
            case "com.valririx.runemals.veteran": result = RunemalAchievement.Veteran; break;
            case "com.valririx.runemals.runeman": result = RunemalAchievement.Runeman; break;
            case "com.valririx.runemals.healer": result = RunemalAchievement.Healer; break;
            case "com.valririx.runemals.doctor": result = RunemalAchievement.Doctor; break;
            case "com.valririx.runemals.trader": result = RunemalAchievement.Trader; break;
            case "com.valririx.runemals.miner": result = RunemalAchievement.Miner; break;
            case "com.valririx.runemals.librarian": result = RunemalAchievement.Librarian; break;
            case "com.valririx.runemals.bard": result = RunemalAchievement.Bard; break;
            
        }

        // The second switch only runs when the config is empty. For example,
        // "ACHIEVEMENT_ID_MINER" returns Miner under an empty config but NONE under "amazon",
        // while the dotted miner ID returns Miner under either.
        string configuration = Singleton<ConfigManager>.Instance.getConfig("customstore");
        if (configuration == string.Empty)
        {
            switch (achievement)
            {
                case "ACHIEVEMENT_ID_APPLICANT": result = RunemalAchievement.Applicant; break;
                case "ACHIEVEMENT_ID_NOVICE": result = RunemalAchievement.Novice; break;
                case "ACHIEVEMENT_ID_INITIATE": result = RunemalAchievement.Initiate; break;
                case "ACHIEVEMENT_ID_APPRENTICE": result = RunemalAchievement.Apprentice; break;
                case "ACHIEVEMENT_ID_DISCIPLE": result = RunemalAchievement.Disciple; break;
                case "ACHIEVEMENT_ID_HUNTER": result = RunemalAchievement.Hunter; break;
                case "ACHIEVEMENT_ID_SAILOR": result = RunemalAchievement.Sailor; break;
                case "ACHIEVEMENT_ID_RANGER": result = RunemalAchievement.Ranger; break;
                case "ACHIEVEMENT_ID_FIREMAN": result = RunemalAchievement.Fireman; break;
                case "ACHIEVEMENT_ID_CLIMBER": result = RunemalAchievement.Climber; break;
                case "ACHIEVEMENT_ID_WARLOCK": result = RunemalAchievement.Warlock; break;
                case "ACHIEVEMENT_ID_COLLECTOR": result = RunemalAchievement.Collector; break;
                case "ACHIEVEMENT_ID_FISHERMANKING": result = RunemalAchievement.FishermanKing; break;
                case "ACHIEVEMENT_ID_ARCHDRUID": result = RunemalAchievement.Archdruid; break;
                case "ACHIEVEMENT_ID_FIRELORD": result = RunemalAchievement.FireLord; break;
                case "ACHIEVEMENT_ID_LIGHTWARDEN": result = RunemalAchievement.LightWarden; break;
                case "ACHIEVEMENT_ID_DARKPRINCE": result = RunemalAchievement.Darkprince; break;
                case "ACHIEVEMENT_ID_EXPERT": result = RunemalAchievement.Expert; break;
                case "ACHIEVEMENT_ID_VETERAN": result = RunemalAchievement.Veteran; break;
                case "ACHIEVEMENT_ID_RUNEMAN": result = RunemalAchievement.Runeman; break;
                case "ACHIEVEMENT_ID_HEALER": result = RunemalAchievement.Healer; break;
                case "ACHIEVEMENT_ID_DOCTOR": result = RunemalAchievement.Doctor; break;
                case "ACHIEVEMENT_ID_TRADER": result = RunemalAchievement.Trader; break;
                case "ACHIEVEMENT_ID_MINER": result = RunemalAchievement.Miner; break;
                case "ACHIEVEMENT_ID_LIBRARIAN": result = RunemalAchievement.Librarian; break;
                case "ACHIEVEMENT_ID_BARD": result = RunemalAchievement.Bard; break;
            }
        }
        return result;
    }

}
