/*
 * Holds the values a share message needs and builds and posts that message. Callers set the
 * matching properties and then call ShareLink with a share type. ShareLink picks a store link from
 * the "customstore" config and loads a localized template for that type. It fills the bracketed
 * placeholders and hands the text with a screenshot file to Soomla's MultiShare. The quest and
 * capture shares first report an achievement through SocialManager.
 */
using UnityEngine;

public class ShareManager : Singleton<ShareManager> {
    public enum enum_share
    {
        EVOLVE,
        FOUNTAIN,
        END_QUEST,
        CAPTURE
    }


    /// <summary>
    /// These start empty and are read only by ShareLink, so each one must be set before the share
    /// type that uses it.
    /// </summary>
    public string RunemalCapturedName { get; set; }
    public string RunemalEvolvedName { get; set; }
    public string RunemalEvolvedOldName { get; set; }
    public string RunemalOfferedName { get; set; }
    public string QuestName { get; set; }
    public int QuestXP { get; set; }



    /// <summary>
    /// QuestName is not set here and stays null; string.Replace with a null value removes
    /// "[questName]" from the quest text instead of throwing.
    /// </summary>
    private ShareManager() {
        RunemalCapturedName = string.Empty;
        RunemalEvolvedName = string.Empty;
        RunemalEvolvedOldName = string.Empty;
        RunemalOfferedName = string.Empty;
        QuestXP = 0;
    }

    public void ShareLink(enum_share typeShare)
    {
        string sLinkToStore = string.Empty;
        string configuration = Singleton<ConfigManager>.Instance.getConfig("customstore");
        // An empty config uses the Android link and "amazon" uses the Amazon link. Any other value
        // keeps sLinkToStore empty, so "[link]" is removed from the text.
        if (configuration == string.Empty)
        {
            sLinkToStore = Singleton<LocaleManager>.Instance.getString("share_link_android");
        }
        else if (configuration == "amazon")
        {
            sLinkToStore = Singleton<LocaleManager>.Instance.getString("share_link_amazon");
        }

        string sText = string.Empty;
        switch (typeShare)
        {
            case enum_share.EVOLVE: 
                sText = Singleton<LocaleManager>.Instance.getString("share_evolve");
                // Replace is ordinal and case-sensitive, so the placeholders in each localized
                // template must match these spellings exactly; for example, "[RunemalName1]" is
                // not "[runemalName1]".
                sText = sText.Replace("[RunemalName1]", RunemalEvolvedOldName);
                sText = sText.Replace("[RunemalName2]", RunemalEvolvedName);
                sText = sText.Replace("[link]", sLinkToStore);
                Soomla.Profile.SoomlaProfile.MultiShare(sText, Constants.SCREENSHOT_EVOLVE_FILE);
                break;
            case enum_share.FOUNTAIN: 
                sText = Singleton<LocaleManager>.Instance.getString("share_fountain");
                sText = sText.Replace("[RunemalName]", RunemalOfferedName);
                sText = sText.Replace("[link]", sLinkToStore);
                Soomla.Profile.SoomlaProfile.MultiShare(sText, Constants.SCREENSHOT_FOUNTAIN_FILE);
                break;
            case enum_share.END_QUEST:
                // The achievement is reported before the text is built; createAchievement does
                // nothing when the user is not authenticated, and the share still goes ahead.
                Singleton<SocialManager>.Instance.createAchievement(SocialAchievements.RunemalAchievement.Bard);
                sText = Singleton<LocaleManager>.Instance.getString("share_quest");
                sText = sText.Replace("[questName]", QuestName);
                // QuestXP is written as a plain integer, so 250 shows as "250".
                sText = sText.Replace("[questXP]", QuestXP.ToString());
                sText = sText.Replace("[link]", sLinkToStore);
                Soomla.Profile.SoomlaProfile.MultiShare(sText, Constants.SCREENSHOT_QUEST_FILE);
                break;
            case enum_share.CAPTURE:
                Singleton<SocialManager>.Instance.createAchievement(SocialAchievements.RunemalAchievement.Librarian);
                sText = Singleton<LocaleManager>.Instance.getString("share_capture");
                sText = sText.Replace("[RunemalName]", RunemalCapturedName);
                sText = sText.Replace("[link]", sLinkToStore);
                Soomla.Profile.SoomlaProfile.MultiShare(sText, Constants.SCREENSHOT_CAPTURE_FILE);
                break;
        }
    }

}
