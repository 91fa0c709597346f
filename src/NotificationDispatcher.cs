/// <summary>
/// Two static classes hold notification constants. The first has four message keys whose values
/// equal their field names, plus a title string. The second holds integer IDs 0 to 3 with the same
/// four names.
/// </summary>
public static class ConstantsNotificationMessages
{
    public const string dailyBonusReady = "dailyBonusReady";
    public const string comeBackAfter1Day = "comeBackAfter1Day";
    public const string comeBackAfter2Days = "comeBackAfter2Days";
    public const string comeBackAfter3Days = "comeBackAfter3Days";
    public const string notificationTitle = "Chickz";
}

public static class ConstantsNotificationIDs
{
    public const int dailyBonusReady = 0;
    public const int comeBackAfter1Day = 1;
    public const int comeBackAfter2Days = 2;
    public const int comeBackAfter3Days = 3;
}
