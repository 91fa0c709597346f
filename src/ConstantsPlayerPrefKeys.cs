/// <summary>
/// Gathers string key constants in one static class, grouped by comments into levels, storage and
/// spawner, character and bowl, rewards, achievements and others. Referring to a field rather than
/// a literal keeps each key spelled in one place. Every value matches its field name except
/// expireDateOfAdvantagePack, whose value is "ExpireDate", so a search for that field's name as a
/// literal will not find it. The class is static and holds only const fields, so it has no state.
/// Const values are copied into compiled callers, so changing one needs those callers rebuilt.
/// </summary>
public static class ConstantsPlayerPrefKeys
{
    // Levels
    public const string currentLevel = "currentLevel";
    public const string gemCount = "gemCount";
    public const string starCount = "starCount";
    // Storage & Spawner
    public const string unitObjectSpawnerLevel = "unitObjectSpawnerLevel";
    public const string unitObjectStorageLevel = "unitObjectStorageLevel";
    public const string unitObjectCountInStorage = "unitObjectCountInStorage";
    // Character & Bowl
    public const string currentlySelectedCharacter = "currentlySelectedCharacter";
    public const string currentlySelectedBowl = "currentlySelectedBowl";
    // Rewards
    public const string lastLoginTime = "lastLoginTime";
    public const string dailyBonusTime = "dailyBonusTime";
    public const string dailyBonusIndex = "dailyBonusIndex";
    public const string dailyBonusActiveStatus = "dailyBonusActiveStatus";
    // Achievements
    public const string facebookShareCompleted = "facebookShareCompleted";
    public const string rateUsCompleted = "rateUsCompleted";
    // Others
    public const string highestLevel = "highestLevel";
    public const string totalStarEarned = "totalStarEarned";
    public const string noAdsStatus = "noAdsStatus";
    public const string advantagePackStatus = "advantagePackStatus";
    public const string expireDateOfAdvantagePack = "ExpireDate";
    public const string notificationPermissionStatus = "notificationPermissionStatus";
    public const string rewardedAdCount = "rewardedAdCount";
    public const string playerLogInFacebook = "playerLogInFacebook";
    public const string facebookPanelDisplayed = "facebookPanelDisplayed";
    public const string tappingGiftIndex = "tappingGiftIndex";
    public const string bowlTutorialStatus = "bowlTutorialStatus";
    public const string tappingGiftTutorialStatus = "tappingGiftTutorialStatus";
}
