/*
 * Drives the main menu through a host engine with simulated input, then checks what each action
 * leaves in UI state, player prefs, the engine log and the analytics lists. Each test starts from
 * Play.Boot or Play.Open, which reset the engine and shared static state. It then presses buttons
 * by object name and waits simulated seconds so tweens can finish before At compares a panel with
 * its open or closed marker. Name lookups go through Play.Find, which returns the first object
 * with that name. Tests that reload a scene also check that objects kept across scenes stay
 * single.
 */
using System;
using System.IO;
using System.Linq;
using com.adjust.sdk;
using Fabric.Answers;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The main menu as the host builds it: panels, settings, more games, rate us, back key.</summary>
public class MainSceneTests
{
    static Transform T(string name) => Play.Find(name).transform;
    static string Text(string name) => Play.Find(name).GetComponent<Text>().text;
    static Image Picture(string name) => Play.Find(name).GetComponent<Image>();
    /// <summary>
    /// Counts the rating star images now active: 4 with the panel untouched, 2 after pressing Star
    /// 2, 5 after Star 5.
    /// </summary>
    static int Lit() => RateUsController.instance.images.Count(i => i.activeSelf);

    /// <summary>Asserts the panel sits on its final (open) or start (closed) marker.</summary>
    static void At(string panel, bool open)
    {
        UIElementsAnimationPositions marks = Play.Find(panel).GetComponent<UIElementsAnimationPositions>();
        // Vectors are compared with plain equality, so the panel must already have landed on its
        // marker; this is why Click waits half a simulated second by default.
        Assert.Equal((open ? marks.finalPosition : marks.startPosition).transform.localPosition, T(panel).localPosition);
    }

    static void Click(string button, float wait = 0.5f)
    {
        // The button name is the assertion message, so a press that fails names its button in the
        // test output.
        Assert.True(Player.Press(button), button);
        Player.Wait(wait);
    }

    [Fact]
    public void J02_MainMenuPanels()
    {
        Play.Boot();
        // Prefs are written after Boot but before the scene loads, so the menu reads them at
        // start: 42 gems, level 7, and a login flag of 1 that hides the Login button.
        PlayerPrefsController.SetGemCount(42);
        PlayerPrefsController.SetHighestLevelUnlocked(7);
        PlayerPrefs.SetInt(ConstantsPlayerPrefKeys.playerLogInFacebook, 1);
        // A 1125 by 2436 screen is tall enough that the top bar takes the iPhone X wrapper's
        // position, as the last check of this block confirms.
        Screen.width = 1125;
        Screen.height = 2436;
        Engine.LoadScene("Main Scene");
        Player.Wait(1.2f);
        Assert.NotEqual(-2, T("Cloud").position.x); // the clouds drift
        Assert.Equal("42", Text("Gem Count"));
        Assert.Equal("7", Text("Level"));
        Assert.False(Play.Find("Login").activeSelf);
        Assert.Equal(T("Top Wrapper iPhone X").position, T("Top Wrapper").position);

        // The same Settings button opens and closes the pivot; 0.6 s lets the scale tween finish
        // in both directions.
        Click("Settings", 0.6f);
        Assert.Equal(Vector3.one * 0.8261648f, T("Settings Pivot").localScale);
        Assert.True(Picture("Settings Background").enabled);
        Click("Settings", 0.6f);
        Assert.Equal(Vector3.zero, T("Settings Pivot").localScale);

        // Each tuple holds an open button, its close button and the panel they move; every panel
        // must reach its final marker, then return to its start marker.
        foreach (var (open, close, panel) in new[] { ("Shop", "Close Shop", "Shop Panel"), ("More Games", "Close More Games", "More Games Panel"),
            ("Daily Bonus", "Close Daily Bonus", "Daily Bonus Panel"), ("Adv", "Close Adv", "Adv Panel"),
            ("Chickz", "Close Chickz", "Chickz Catalog") })
        {
            Click(open);
            At(panel, true);
            Click(close);
            At(panel, false);
        }
        // Only Shop counts as a store page visit, so one pass through the loop leaves the count at
        // 1.
        Assert.Equal(1, PlayerProfile.instance.GetClickOnStorePage());

        // A later visit, logged out: the new shop copy goes, the kept one still opens.
        PlayerPrefs.SetInt(ConstantsPlayerPrefKeys.playerLogInFacebook, 0);
        Engine.LoadScene("Main Scene");
        Player.Wait(0.1f);
        // The reload must not leave a second Purchaser behind.
        Assert.Single(Engine.objects, o => o.name == "Purchaser");
        // With the login flag now 0, the Login button is shown and can be pressed.
        Click("Login");
        At("Login Panel", true);
        Click("Close Login");
        At("Login Panel", false);

        // Facebook: the loading bar, then (no sign-in service) the error panel.
        Click("Login");
        Click("Facebook");
        At("Login Panel", false);
        // Just after the Facebook press, the loading bar and a raycast-blocking input cover are
        // both on. One second later both are off, the error panel is open and the stored login
        // status is still 0.
        Assert.True(Play.Find("Loading Bar").activeSelf && Picture("Loading Input Disabler").raycastTarget);
        Player.Wait(1);
        Assert.False(Play.Find("Loading Bar").activeSelf || Picture("Loading Input Disabler").raycastTarget);
        At("Login Error Panel", true);
        Assert.Equal(0, PlayerPrefsController.GetPlayerLogInStatus());
        Click("Close Error");
        At("Login Error Panel", false);
        Click("Shop");
        At("Shop Panel", true);
        // The store visit count carries over the scene reload and reaches 2.
        Assert.Equal(2, PlayerProfile.instance.GetClickOnStorePage());
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void J03_MusicAndSoundSettings()
    {
        // A temp file backs the prefs for the later-launch step; the finally block unhooks it from
        // PlayerPrefs before deleting it, so later tests do not write to it.
        string file = Path.GetTempFileName();
        try
        {
            Play.Open("Main Scene");
            MusicManager music = MusicManager.instance;
            SoundManager sound = SoundManager.instance;
            Assert.True(music.main.isPlaying && music.side.isPlaying);
            Assert.False(Picture("Music Off").enabled || Picture("Sound Off").enabled);
            // Press returns false here, which is how the test sees that the button cannot be
            // reached yet.
            Assert.False(Player.Press("Music")); // inside the closed settings
            Click("Settings", 0.6f);
            // A wait of 0 is enough because the toggles act at once.
            Click("Music", 0);
            Click("Sound", 0);
            // The default of 1 makes a missing key read as on, so this passes only if the toggle
            // actually wrote 0.
            Assert.Equal(0, PlayerPrefs.GetInt("Music", 1));
            Assert.Equal(0, PlayerPrefs.GetInt("Sound", 1));
            Assert.False(music.main.isPlaying || music.side.isPlaying);
            // With sound off, playing a clip leaves the main source silent.
            sound.PlaySound(0);
            Assert.False(sound.main.isPlaying);
            Assert.True(Picture("Music Off").enabled && Picture("Sound Off").enabled);

            // Splash again: its new managers destroy themselves; the next scene shows the stored state.
            Engine.LoadScene("Splash");
            Engine.Frame();
            Engine.LoadScene("Main Scene");
            Player.Wait(0.1f);
            Assert.Single(Engine.objects, o => o.name == "Music Manager");
            Assert.Single(Engine.objects, o => o.name == "Sound Manager");
            // The MusicManager from the first boot is still the live instance after the round trip
            // through Splash.
            Assert.Same(music, MusicManager.instance);
            Assert.True(Picture("Music Off").enabled && Picture("Sound Off").enabled);

            // A later launch reads the saved prefs.
            PlayerPrefs.file = file;
            PlayerPrefs.Save();
            Player.Start();
            PlayerPrefs.Load(file);
            Player.LoadFirstScene();
            // 2.6 s is long enough for Splash to hand over to Main Scene, as the next check
            // requires.
            Player.Wait(2.6f);
            Assert.Equal("Main Scene", Engine.sceneName);
            Assert.False(MusicManager.instance.IsMusicActive() || MusicManager.instance.main.isPlaying || SoundManager.instance.IsSoundActive());
            Assert.True(Picture("Music Off").enabled && Picture("Sound Off").enabled);
            Click("Settings", 0.6f);
            Click("Music", 0);
            // One Music press reverses everything: the music plays, the pref is 1 and the off icon
            // is hidden.
            Assert.True(MusicManager.instance.main.isPlaying && PlayerPrefs.GetInt("Music") == 1 && !Picture("Music Off").enabled);
            Assert.Empty(Engine.errors);
        }
        finally
        {
            PlayerPrefs.file = null;
            File.Delete(file);
        }
    }

    [Fact]
    public void PausePanelSwitchesMusicAndSound()
    {
        // The pause panel in the game scene has its own Music and Sound buttons and writes to the
        // same managers as the menu.
        Play.Open("Game Scene");
        Click("Pause", 0.3f);
        Click("Music", 0);
        Click("Sound", 0);
        Assert.False(MusicManager.instance.IsMusicActive() || MusicManager.instance.main.isPlaying || SoundManager.instance.IsSoundActive());
        Assert.True(Picture("Music Off").enabled && Picture("Sound Off").enabled);
        // A second Sound press turns sound back on without touching music.
        Click("Sound", 0);
        Assert.True(SoundManager.instance.IsSoundActive() && !Picture("Sound Off").enabled);
    }

    [Fact]
    public void J04_MoreGamesOpensStorePage()
    {
        Play.Open("Main Scene");
        // Clearing the event list first means the counts below include only this test's events.
        Answers.loggedEvents.Clear();
        Click("More Games");
        At("More Games Panel", true);
        // Buttons Game 0 to Game 2 each open one store URL and log one More Games Clicked event,
        // in press order.
        for (int i = 0; i < 3; i++) Click("Game " + i, 0);
        Assert.True(Play.Logged("Application.OpenURL: market://details?id=com.torvidex.gizlikelime"));
        Assert.True(Play.Logged("Application.OpenURL: market://details?id=com.torvidex.wordtemple"));
        Assert.True(Play.Logged("Application.OpenURL: market://details?id=com.torvidex.quizbie"));
        Assert.Equal(new[] { "Hidden Wordz", "Word Temple", "Quizbie" },
            Answers.loggedEvents.Where(e => e.name == "More Games Clicked").Select(e => (string)e.attributes["Game"]));
        Assert.Equal(3, PlayerProfile.instance.GetMoreGamesUsage());

        // Another id opens nothing and logs no event, but is counted.
        Play.Find("More Games Controller").GetComponent<MoreGamesController>().OpenStorePage(3);
        // Counting log lines with the OpenURL prefix shows that id 3 added none.
        Assert.Equal(3, Engine.log.Count(l => l.StartsWith("Application.OpenURL")));
        Assert.Equal(3, Answers.loggedEvents.Count);
        Assert.Equal(4, PlayerProfile.instance.GetMoreGamesUsage());
    }

    [Fact]
    public void J05_RateUs()
    {
        Play.Open("Main Scene");
        // Both tracking lists are cleared so the exact-sequence checks below see only this rating.
        Adjust.trackedEvents.Clear();
        Answers.loggedEvents.Clear();
        Assert.Equal(4, Lit());
        Click("Rate Us");
        At("Rate Us Panel", true);
        Click("Star 2", 0);
        Assert.Equal(2, Lit());
        Click("Star 5", 0);
        Assert.Equal(5, Lit());
        // Rating five stars opens the store page, marks the rating as done in prefs, tracks one
        // Adjust event and logs the star count as the string "5". The panel then closes.
        Click("Rate", 0.3f);
        Assert.True(Play.Logged("Application.OpenURL: market://details?id=com.torvidex.chickz"));
        Assert.Equal(1, PlayerPrefs.GetInt(ConstantsPlayerPrefKeys.rateUsCompleted));
        Assert.Equal(new[] { "mtoj3d" }, Adjust.trackedEvents);
        Assert.Contains(Answers.loggedEvents, e => e.name == "Rate Us Completed" && (string)e.attributes["Star Count"] == "5");
        Assert.Equal(1, PlayerProfile.instance.GetRateUsUsage());
        At("Rate Us Panel", false);
    }

    [Fact]
    public void J24_BackKeyQuits()
    {
        Play.Open("Main Scene");
        Assert.False(Engine.quit);
        // On the main menu the back key ends the app, which shows both in the engine flag and in
        // the log.
        Player.Key(KeyCode.Escape);
        Assert.True(Engine.quit);
        Assert.True(Play.Logged("Application.Quit"));
    }

    [Fact]
    public void Rate_StoreOnlyFromFourStars_AdjustOncePerInstall()
    {
        Play.Open("Main Scene");
        Adjust.trackedEvents.Clear();
        RateUsController rate = RateUsController.instance;
        // A rating of 2 does not open the store, but the rating is still stored as completed.
        rate.ChangeRating(2);
        rate.Rate();
        Assert.False(Play.Logged("Application.OpenURL"));
        Assert.Equal(1, PlayerPrefs.GetInt(ConstantsPlayerPrefKeys.rateUsCompleted));
        rate.ChangeRating(3);
        // A rating of 3 opens the store, yet only one Adjust event exists after two Rate calls: it
        // is tracked once per install.
        rate.Rate();
        Assert.True(Play.Logged("Application.OpenURL: market://details?id=com.torvidex.chickz"));
        Assert.Single(Adjust.trackedEvents);

        // Open does not clear the Adjust list, so the fresh install's first Rate raises the count
        // from 1 to 2.
        Play.Open("Main Scene"); // a fresh install: empty prefs
        RateUsController.instance.Rate();
        Assert.Equal(2, Adjust.trackedEvents.Count);
    }

    [Fact]
    public void DailyBonus_OpensOnlyWhenNoTimeOrAPastTimeIsStored()
    {
        Play.Open("Main Scene");
        // Opening and closing the Adv panel is the step after which the daily bonus panel may
        // appear.
        void CloseAdv()
        {
            Click("Adv");
            Click("Close Adv");
        }
        CloseAdv();
        At("Daily Bonus Panel", true);
        // The background fades to alpha 0.6; the check allows 3 decimals of rounding.
        Assert.Equal(0.6f, Picture("Daily Bonus Background").color.a, 3);
        Click("Close Daily Bonus");

        // The time is stored in the round-trip "o" format. A time one hour ahead keeps the panel
        // closed, and one hour in the past opens it again.
        PlayerPrefs.SetString(ConstantsPlayerPrefKeys.dailyBonusTime, DateTime.Now.AddHours(1).ToString("o"));
        CloseAdv();
        At("Daily Bonus Panel", false);

        PlayerPrefs.SetString(ConstantsPlayerPrefKeys.dailyBonusTime, DateTime.Now.AddHours(-1).ToString("o"));
        CloseAdv();
        At("Daily Bonus Panel", true);
    }
}
