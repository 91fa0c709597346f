/*
 * Schedules three return-reminder notifications on Android, for one, two and three days from
 * startup. Each one first cancels any pending notification with the same id, so reopening the app
 * moves the reminders forward instead of piling them up. The Set…DayNotification methods read the
 * shared message field, so Start must assign the translated text just before each call.
 */
using DG.Tweening.Plugins;
using Lean.Localization;
using UnityEngine;

public class NotificationController : MonoBehaviour
{
    #region LOCALIZATION
    [Space(15)]
    public LeanLocalization localization;
    #endregion

    string message;

    public static NotificationController instance;
    public void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    public void Start()
    {
        CancelIOSNotification(message);
        message = LeanLocalization.GetTranslationText(ConstantsNotificationMessages.comeBackAfter1Day);
        Debug.Log(message);
        SetFirstDayNotification(System.DateTime.Now.AddDays(1));

        message = LeanLocalization.GetTranslationText(ConstantsNotificationMessages.comeBackAfter2Days);
        // Builds a number from the highest unlocked level: (300 − level)² plus a random 0 to 99,
        // since the int maximum is exclusive. Level 10 gives 290² = 84100, so the result is 84100
        // to 84199.
        int score = (int)Mathf.Pow((300 - PlayerPrefsController.GetHighestLevelUnlocked()), 2) + UnityEngine.Random.Range(0, 100);
        // Replaces every lowercase "x" in the translated text, not just a single placeholder.
        message = message.Replace("x", score.ToString());
        Debug.Log(message);
        SetSecondDayNotification(System.DateTime.Now.AddDays(2));

        message = LeanLocalization.GetTranslationText(ConstantsNotificationMessages.comeBackAfter3Days);
        Debug.Log(message);
        SetThirdDayNotification(System.DateTime.Now.AddDays(3));
    }

    /// <summary>
    /// Delay counts from the moment of the call; the title, message and id come from the caller.
    /// </summary>
    public void SetAndroidNotification(int id, string message, string title, System.TimeSpan timeSpan)
    {
        var notificationParams = new Assets.SimpleAndroidNotifications.NotificationParams
        {
            Id = id,
            Delay = timeSpan,
            Title = title,
            Message = message,
            Ticker = "Ticker",
            Sound = true,
            Vibrate = true,
            Light = true,
            SmallIcon = Assets.SimpleAndroidNotifications.NotificationIcon.Heart,
            SmallIconColor = new Color(0, 0.5f, 0),
            LargeIcon = "app_icon",
        };
        Assets.SimpleAndroidNotifications.NotificationManager.SendCustom(notificationParams);
    }

    public void CancelAndroidNotification(int id)
    {
        Assets.SimpleAndroidNotifications.NotificationManager.Cancel(id);
    }

    public void SetIOSNotification(string message, System.DateTime notificationTime)
    {
    }

    public void CancelIOSNotification(string message)
    {
    }

    public void SetFirstDayNotification(System.DateTime notificationTime)
    {
        // Reuses the fixed id, so the cancel removes the reminder that the last launch scheduled.
        CancelAndroidNotification(ConstantsNotificationIDs.comeBackAfter1Day);
        SetAndroidNotification(ConstantsNotificationIDs.comeBackAfter1Day, message, ConstantsNotificationMessages.notificationTitle, System.TimeSpan.FromDays(1));
    }

    public void SetSecondDayNotification(System.DateTime notificationTime)
    {
        CancelAndroidNotification(ConstantsNotificationIDs.comeBackAfter2Days);
        SetAndroidNotification(ConstantsNotificationIDs.comeBackAfter2Days, message, ConstantsNotificationMessages.notificationTitle, System.TimeSpan.FromDays(2));
    }

    public void SetThirdDayNotification(System.DateTime notificationTime)
    {
        CancelAndroidNotification(ConstantsNotificationIDs.comeBackAfter3Days);
        SetAndroidNotification(ConstantsNotificationIDs.comeBackAfter3Days, message, ConstantsNotificationMessages.notificationTitle, System.TimeSpan.FromDays(3));
    }
}
