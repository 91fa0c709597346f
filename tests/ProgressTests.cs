/*
 * Checks the advantage pack timer, the come-back notifications and the cloud-save round trip
 * through JsonEditor. The advantage tests store a purchase flag and an expiry time in prefs, load
 * scenes, and compare the game-scene countdown with the shop's time text. A resume sent through
 * OnApplicationPause makes the countdown read the stored expiry again. The cloud tests share
 * UnlockWhileLoggedIn, whose map load fills FirebaseManager.cloudCopy; they then clear or edit
 * that data and feed it back through ReadFromJSON.
 */
using System;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs J21–J23: the advantage pack, the come-back notifications and the cloud save.</summary>
public class ProgressTests
{
    [Fact]
    public void J21_AdvantagePack()
    {
        Play.Boot();
        PlayerPrefsController.SetAdvantagePackStatus(1);
        // The expiry is stored as DateTime.ToString() text, one hour ahead of now.
        PlayerPrefsController.SetAdvantageExpireDate(DateTime.Now.AddHours(1).ToString());
        Engine.LoadScene("Main Scene");
        Engine.Frame();
        Engine.LoadScene("Game Scene");
        Player.Wait(1.5f);
        Text inGame = Play.Find("Advantage Time Text").GetComponent<Text>();
        Assert.True(inGame.gameObject.activeInHierarchy);
        // 1.5 s after the start, the one-hour countdown reads 00:59:5 followed by one more digit.
        Assert.StartsWith("00:59:5", inGame.text);
        Assert.Equal(inGame.text, Purchaser.instance.timeText.text);
        Assert.True(Purchaser.instance.timeWrapper.activeSelf);

        // Resuming recomputes the time left from the stored expiry.
        PlayerPrefsController.SetAdvantageExpireDate(DateTime.Now.AddSeconds(2.5).ToString());
        // Sending false to OnApplicationPause acts as a resume.
        Engine.SendAll("OnApplicationPause", false);
        Player.Wait(1.2f);
        Assert.StartsWith("00:00:0", inGame.text);
        // A further 2.5 s passes the 2.5 s expiry, which switches the pack off and hides its
        // timer, wrapper and splitter.
        Player.Wait(2.5f);
        Assert.False(PlayerPrefsController.IsAdvantagePackActive());
        Assert.False(inGame.gameObject.activeInHierarchy);
        Assert.False(Purchaser.instance.advantagePackWrapper.activeSelf);
        Assert.False(Purchaser.instance.advantagePackSplitter.activeSelf);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void AdvantagePack_NeverActiveWithoutAPurchase_AndExpiredPackSwitchedOffAtStart()
    {
        Play.Boot();
        Engine.LoadScene("Main Scene");
        Player.Wait(1f);
        Assert.False(PlayerPrefsController.IsAdvantagePackActive());
        Assert.False(Purchaser.instance.timeWrapper.activeSelf);

        PlayerPrefsController.SetAdvantagePackStatus(1);
        // A stored expiry one minute in the past is switched off when the scene starts, even with
        // the purchase flag set.
        PlayerPrefsController.SetAdvantageExpireDate(DateTime.Now.AddMinutes(-1).ToString());
        Engine.LoadScene("Main Scene");
        Player.Wait(0.5f);
        Assert.False(PlayerPrefsController.IsAdvantagePackActive());
        Assert.False(Purchaser.instance.advantagePackWrapper.activeSelf);
    }

    [Fact]
    public void J22_Notifications()
    {
        // The pending list is static, so it is cleared before Boot to drop earlier tests' entries.
        NotificationManager.pending.Clear();
        Play.Boot();
        PlayerPrefsController.SetHighestLevelUnlocked(290);
        Engine.LoadScene("Main Scene");
        Engine.Frame();
        Engine.LoadScene("Main Scene");
        Engine.Frame();
        // Two main menu loads still leave exactly the keys 1, 2 and 3.
        Assert.Equal(new[] { 1, 2, 3 }, NotificationManager.pending.Keys.OrderBy(k => k));
        Assert.Equal(Lean.Localization.LeanLocalization.GetTranslationText("comeBackAfter1Day"), NotificationManager.pending[1].Message);
        Assert.Equal(TimeSpan.FromDays(3), NotificationManager.pending[3].Delay);
        string day2 = NotificationManager.pending[2].Message;
        Assert.DoesNotContain("x", day2);
        // All digits in the day-2 message are read as one number, which must fall from 100 to 199.
        int score = int.Parse(new string(day2.Where(char.IsDigit).ToArray()));
        Assert.InRange(score, 100, 199);
    }

    /// <summary>Level statuses 3, 3, 0 reach Bowl2's six stars on the map; logged in, the unlock is pushed.</summary>
    static JsonEditor UnlockWhileLoggedIn()
    {
        Play.Boot();
        PlayerPrefs.SetInt(ConstantsPlayerPrefKeys.playerLogInFacebook, 1);
        // The flag skips the first-install reset, so the stored progress survives the map load.
        PlayerPrefs.SetInt("version2Reset", 1);
        PlayerPrefsController.SetHighestLevelUnlocked(4);
        PlayerPrefsController.SetLevelStatus(1, 3);
        PlayerPrefsController.SetLevelStatus(2, 3);
        PlayerPrefsController.SetGemCount(40);
        Engine.LoadScene("Map Scene");
        Engine.Frame();
        return FirebaseManager.instance.GetComponent<JsonEditor>();
    }

    [Fact]
    public void J23_CloudSave()
    {
        JsonEditor editor = UnlockWhileLoggedIn();
        string cloud = FirebaseManager.instance.cloudCopy;
        // The cloud copy stores the bowl status as a name:status entry.
        Assert.Contains("\"Bowl2:1\"", cloud);

        PlayerPrefs.DeleteAll();
        // Bowl1 is set before reading so the check below shows that the cloud data's Bowl2 choice
        // replaces it.
        PlayerPrefsController.SetCurrentlySelectedBowl("Bowl1");
        editor.ReadFromJSON(cloud);
        Assert.Equal(40, PlayerPrefsController.GetGemCount());
        Assert.Equal(4, PlayerPrefsController.GetHighestLevelUnlocked());
        // Levels 1 and 2 come back with 3 stars each and the rest with 0, for a total of 6.
        Assert.Equal(new[] { 3, 3, 0, 0 }, Enumerable.Range(1, 4).Select(PlayerPrefsController.GetLevelStatus));
        Assert.Equal(6, PlayerPrefsController.GetTotalEarnedStarCount());
        Assert.Equal("Bowl2", PlayerPrefsController.GetCurrentlySelectedBowl());
        Assert.Equal("chick", PlayerPrefsController.GetCurrentlySelectedCharacter());
        Assert.Equal(1, PlayerPrefsController.GetBowlStatus("Bowl2"));
        Assert.Equal(0, PlayerPrefsController.GetBowlStatus("Bowl3"));
        Assert.Equal(1, PlayerPrefsController.GetCharacterStatus("chick"));
    }

    [Fact]
    public void CloudSave_StatusEntryWithoutColonThrows_AndEmptyLevelListRestores()
    {
        JsonEditor editor = UnlockWhileLoggedIn();
        StoredUserData data = JsonUtility.FromJson<StoredUserData>(FirebaseManager.instance.cloudCopy);
        // A status entry with no colon makes ReadFromJSON throw.
        data.chicksStatus.Add("owl");
        Assert.Throws<IndexOutOfRangeException>(() => editor.ReadFromJSON(JsonUtility.ToJson(data)));

        data.chicksStatus.RemoveAt(data.chicksStatus.Count - 1);
        data.highestLevelUnlocked = 0;
        data.levelStatus.Clear();
        editor.ReadFromJSON(JsonUtility.ToJson(data));
        // A highest level of 0 is raised to 1, and level 1 keeps its earlier 3 stars. The total
        // still comes out 0, because no level below the first locked one is counted.
        Assert.Equal(1, PlayerPrefsController.GetHighestLevelUnlocked());
        Assert.Equal(3, PlayerPrefsController.GetLevelStatus(1)); // kept
        Assert.Equal(0, PlayerPrefsController.GetTotalEarnedStarCount());
    }
}
