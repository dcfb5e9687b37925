/*
 * Converts a score type to a leaderboard ID. It starts from lowercase names and uses
 * "LEADERBOARD_ID_" names instead when the "customstore" config is empty.
 */
using System;
using UnityEngine;

public class SocialScore : MonoBehaviour {
    public enum RunemalScore
    {
        NONE = 0,
        BEST_TRAINERS = 1,
        BEST_HUNTER = 2,
        MOST_DEDICATED = 3
    }

    public static string idScoreStore(RunemalScore typescore)
    {
        // NONE hits an empty case, so it keeps this start value under a non-empty config; for
        // example, NONE with "amazon" returns "besttrainers". A value outside the enum throws
        // ArgumentOutOfRangeException in either switch.
        string sIdScore = "besttrainers";
        switch (typescore)
        {
            case RunemalScore.NONE: break;
            case RunemalScore.BEST_TRAINERS: sIdScore = "besttrainers"; break;
            case RunemalScore.BEST_HUNTER: sIdScore = "besthunters"; break;
            case RunemalScore.MOST_DEDICATED: sIdScore = "mostdedicated"; break;
            default: throw new ArgumentOutOfRangeException();
        }

        // The config is read on every call; BEST_HUNTER gives "LEADERBOARD_ID_BEST_HUNTER" under
        // an empty config and "besthunters" otherwise.
        string configuration = Singleton<ConfigManager>.Instance.getConfig("customstore");
        if (configuration == string.Empty)
        {
            switch (typescore)
            {
                case RunemalScore.NONE: break;
                case RunemalScore.BEST_TRAINERS: sIdScore = "LEADERBOARD_ID_BEST_TRAINERS"; break;
                case RunemalScore.BEST_HUNTER: sIdScore = "LEADERBOARD_ID_BEST_HUNTER"; break;
                case RunemalScore.MOST_DEDICATED: sIdScore = "LEADERBOARD_ID_MOST_DEDICATED"; break;
                default: throw new ArgumentOutOfRangeException();
            }
        }

        return sIdScore;

    }

    public static RunemalScore scoreFromIdScoreStore(RunemalScore typescore)
    {
        return RunemalScore.NONE;
    }
}
