using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Opens the daily bonus panel when the stored bonus time has come. The time is stored in the
/// invariant round-trip format ("o").
/// </summary>
public class DailyBonusController : MonoBehaviour
{
    public static DailyBonusController instance;
    void Awake()
    {
        instance = this;
    }

    public void CheckDailyBonus()
    {
        // No stored time means the first bonus is due at once.
        if (!PlayerPrefs.HasKey(ConstantsPlayerPrefKeys.dailyBonusTime)
            || DateTime.Parse(PlayerPrefs.GetString(ConstantsPlayerPrefKeys.dailyBonusTime, ""), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind) <= DateTime.Now)
        {
            MainSceneUIManager.instance.EnableDailyBonusPanel();
        }
    }
}
