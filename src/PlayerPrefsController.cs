using UnityEngine;

/// <summary>
/// Reads and writes the player's progress in PlayerPrefs under the keys of
/// ConstantsPlayerPrefKeys. Per-level values are stored under the key plus the level number, for
/// example "starCount12"; per-bowl and per-chick statuses under the bowl or chick name itself.
/// </summary>
public static class PlayerPrefsController
{
    // Levels
    public static void SetCurrentLevel(uint level)
    {
        PlayerPrefs.SetInt(ConstantsPlayerPrefKeys.currentLevel, (int)level);
    }

    /// <summary>
    /// Level 1 starts unlocked.
    /// </summary>
    public static int GetHighestLevelUnlocked()
    {
        return PlayerPrefs.GetInt(ConstantsPlayerPrefKeys.highestLevel, 1);
    }

    public static void SetHighestLevelUnlocked(int level)
    {
        PlayerPrefs.SetInt(ConstantsPlayerPrefKeys.highestLevel, level);
    }

    public static bool IsLevelUnlocked(int level)
    {
        return level <= GetHighestLevelUnlocked();
    }

    /// <summary>
    /// The stars earned in a level, 0 until it is first finished.
    /// </summary>
    public static int GetLevelStatus(int level)
    {
        return PlayerPrefs.GetInt(ConstantsPlayerPrefKeys.starCount + level, 0);
    }

    public static void SetLevelStatus(int level, int starCount)
    {
        PlayerPrefs.SetInt(ConstantsPlayerPrefKeys.starCount + level, starCount);
    }

    public static int GetTotalEarnedStarCount()
    {
        return PlayerPrefs.GetInt(ConstantsPlayerPrefKeys.totalStarEarned, 0);
    }

    public static void SetTotalEarnedStarCount(int starCount)
    {
        PlayerPrefs.SetInt(ConstantsPlayerPrefKeys.totalStarEarned, starCount);
    }

    // Gems
    public static int GetGemCount()
    {
        return PlayerPrefs.GetInt(ConstantsPlayerPrefKeys.gemCount, 0);
    }

    public static void SetGemCount(uint gemCount)
    {
        PlayerPrefs.SetInt(ConstantsPlayerPrefKeys.gemCount, (int)gemCount);
    }

    public static void IncreaseGemCount(uint amount)
    {
        SetGemCount((uint)(GetGemCount() + amount));
    }

    // Character & Bowl
    /// <summary>
    /// 1 is unlocked, 0 locked. Bowl1 starts unlocked.
    /// </summary>
    public static int GetBowlStatus(string bowlName)
    {
        return PlayerPrefs.GetInt(bowlName, bowlName == BowlTypes.Bowl1.ToString() ? 1 : 0);
    }

    public static void SetBowlStatus(string bowlName, int status)
    {
        PlayerPrefs.SetInt(bowlName, status);
    }

    /// <summary>
    /// 1 is unlocked, 0 locked. The chick starts unlocked.
    /// </summary>
    public static int GetCharacterStatus(string chickName)
    {
        return PlayerPrefs.GetInt(chickName, chickName == ChickTypes.chick.ToString() ? 1 : 0);
    }

    public static void SetCharacterStatus(string chickName, int status)
    {
        PlayerPrefs.SetInt(chickName, status);
    }

    public static string GetCurrentlySelectedBowl()
    {
        return PlayerPrefs.GetString(ConstantsPlayerPrefKeys.currentlySelectedBowl, BowlTypes.Bowl1.ToString());
    }

    public static void SetCurrentlySelectedBowl(string bowlName)
    {
        PlayerPrefs.SetString(ConstantsPlayerPrefKeys.currentlySelectedBowl, bowlName);
    }

    public static string GetCurrentlySelectedCharacter()
    {
        return PlayerPrefs.GetString(ConstantsPlayerPrefKeys.currentlySelectedCharacter, ChickTypes.chick.ToString());
    }

    public static void SetCurrentlySelectedCharacter(string chickName)
    {
        PlayerPrefs.SetString(ConstantsPlayerPrefKeys.currentlySelectedCharacter, chickName);
    }

    // Advantage pack
    public static bool IsAdvantagePackActive()
    {
        return PlayerPrefs.GetInt(ConstantsPlayerPrefKeys.advantagePackStatus, 0) == 1;
    }

    public static void SetAdvantagePackStatus(int status)
    {
        PlayerPrefs.SetInt(ConstantsPlayerPrefKeys.advantagePackStatus, status);
    }

    public static string GetAdvantageExpireDate()
    {
        return PlayerPrefs.GetString(ConstantsPlayerPrefKeys.expireDateOfAdvantagePack, "");
    }

    public static void SetAdvantageExpireDate(string expireDate)
    {
        PlayerPrefs.SetString(ConstantsPlayerPrefKeys.expireDateOfAdvantagePack, expireDate);
    }

    // Achievements & others
    public static void SetRateUsStatus()
    {
        PlayerPrefs.SetInt(ConstantsPlayerPrefKeys.rateUsCompleted, 1);
    }

    /// <summary>
    /// 1 when the player is signed in, 0 otherwise.
    /// </summary>
    public static int GetPlayerLogInStatus()
    {
        return PlayerPrefs.GetInt(ConstantsPlayerPrefKeys.playerLogInFacebook, 0);
    }

    /// <summary>
    /// 0 no bowl unlocked yet, 1 a bowl unlocked and the catalog not yet opened, 2 done.
    /// </summary>
    public static int GetBowlTutorialStatus()
    {
        return PlayerPrefs.GetInt(ConstantsPlayerPrefKeys.bowlTutorialStatus, 0);
    }

    public static void SetBowlTutorialStatus(int status)
    {
        PlayerPrefs.SetInt(ConstantsPlayerPrefKeys.bowlTutorialStatus, status);
    }

    /// <summary>
    /// 0 until the gift egg has been tapped once, then 1.
    /// </summary>
    public static int GetTappingGiftTutorialStatus()
    {
        return PlayerPrefs.GetInt(ConstantsPlayerPrefKeys.tappingGiftTutorialStatus, 0);
    }

    public static void SetTappingGiftTutorialStatus(int status)
    {
        PlayerPrefs.SetInt(ConstantsPlayerPrefKeys.tappingGiftTutorialStatus, status);
    }
}
