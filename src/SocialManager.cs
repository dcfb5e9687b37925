/*
 * Wraps Unity's Social API on top of Google Play Games. init activates the platform and starts
 * sign-in. A successful sign-in records the user and loads the platform's achievements. Each
 * completed one is passed back through createAchievement, which also records it locally.
 * createAchievement reports an achievement at full progress only once per stored key: it checks a
 * SecurePlayerPrefs flag first and writes it only after the platform confirms. The leaderboard,
 * achievement and score calls act only after sign-in and otherwise start sign-in or do nothing.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class SocialManager : Singleton<SocialManager>
{
    private string userNick = string.Empty;
    /// <summary>
    /// Set to true only by a successful ProcessAuthentication; every report and UI call below
    /// checks it first.
    /// </summary>
    private bool userAuthenticated;

    private SocialManager()
    {
        Debug.Log("Social Manager Initialized");
        userAuthenticated = false;
        userNick = string.Empty;
    }
    public void init()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();

        PlayGamesPlatform.InitializeInstance(config);
        // recommended for debugging:
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();
        
        // Authenticate returns at once; ProcessAuthentication runs later with the outcome.
        Social.localUser.Authenticate(ProcessAuthentication);
    }

    private void ProcessAuthentication(bool success)
    {
        if (success)
        {
            userAuthenticated = true;
            userNick = Social.localUser.userName;
            string sAuthentication = ("Username: " + userNick + "\nUser ID: " + Social.localUser.id + "\nIsUnderage: "
                + Social.localUser.underage);
            Debug.Log(sAuthentication);
            Debug.Log("Authenticated, checking achievements");

            // Request loaded achievements, and register a callback for processing them
            Social.LoadAchievements(ProcessLoadedAchievements);
        }
        else
        {
            Debug.Log("Failed to authenticate");
            
        }
    }

    void ProcessLoadedAchievements(IAchievement[] achievements)
    {
        if (achievements.Length > 0)
        {
            Debug.Log("Got " + achievements.Length + " achievement instances");
            string sAchievements = "My achievements:\n";
            foreach (IAchievement ach in achievements)
            {
                sAchievements += "\t" + ach.id + " " +
                             ach.percentCompleted + " " + ach.completed + " " +
                             ach.lastReportedDate + "\n";
                if (ach.completed)
                {
                    // Platform IDs are mapped back to the enum; an ID the mapper does not know
                    // gives NONE, which createAchievement ignores. A completed achievement with no
                    // local flag is reported again, and the flag is set when that report succeeds.
                    createAchievement(SocialAchievements.AchievementFromIdAchievementStore(ach.id));
                }
            }

            Debug.Log(sAchievements);
        }
        else
        {
            Debug.Log("No achievements returned");
        }
    }

    public void createAchievement(SocialAchievements.RunemalAchievement newachievement)
    {
        // Both conditions must hold; a call before sign-in is dropped and is not kept for later.
        if(userAuthenticated)
        if(newachievement != SocialAchievements.RunemalAchievement.NONE)
        {
            string idAchievementLetter = SocialAchievements.idAchievementStore(newachievement);
            // The key depends on the config through idAchievementStore: Bard gives
            // "achievement_ACHIEVEMENT_ID_BARD" under an empty config, and a key built from the
            // dotted ID otherwise. A config change therefore reads a different flag.
            string idPlayerPreftAchievement = "achievement_" + idAchievementLetter;
            string valueSecurePlayerPref = SecurePlayerPrefs.GetString(idPlayerPreftAchievement, "password");
            // Any non-empty stored value counts as already won; this class writes only "true", and
            // only after a successful report.
            if (valueSecurePlayerPref == string.Empty)
            {
                IAchievement achievement = Social.CreateAchievement();
                achievement.id = idAchievementLetter;
                achievement.percentCompleted = 100.0f;
                achievement.ReportProgress(result =>
                {
                    if (result)
                    {
                        Debug.Log("Successfully reported achievement " + idAchievementLetter);
                        // The flag is written only here, so a failed report leaves no flag and the
                        // next call tries again.
                        SecurePlayerPrefs.SetString(idPlayerPreftAchievement, "true", "password");
                    }
                    else
                    {
                        Debug.Log("Failed to report progress");
                    }
                });
            }
            else
            {
                Debug.Log("Achievement already won");
            }
        }
    }

    public bool showLeaderboards()
    {
        if (userAuthenticated)
        {
            Social.ShowLeaderboardUI();
            return true;
        }
        // When not signed in, this starts sign-in and still returns true; the success callback
        // only loads achievements, so the leaderboard UI is not opened by this call.
        Social.localUser.Authenticate(ProcessAuthentication);
        return true;
    }

    public bool showAchievements()
    {
        if (userAuthenticated)
        {
            Social.ShowAchievementsUI();
            return true;
        }
        Social.localUser.Authenticate(ProcessAuthentication);
        return true;
    }

    public void updateScore(SocialScore.RunemalScore typescore, int score)
    {
        if (userAuthenticated)
        {
            string sIdScore = SocialScore.idScoreStore(typescore);
            // The leaderboard ID comes from SocialScore.idScoreStore, so it follows the same
            // "customstore" config; scores sent before sign-in are skipped without a log.
            Social.ReportScore(score, sIdScore, success =>
            {
                Debug.Log(success ? "Reported score successfully" : "Failed to report score");
            });
        }
    }
}
