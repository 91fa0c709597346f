/*
 * Boots the host, then waits in steps to check the analytics session, the logo fade-in, the switch
 * to "Main Scene", the kept manager objects and an empty error log.
 */
using Host;
using UnityEngine;
using Xunit;

/// <summary>Job J01: the host starts and loads "Splash".</summary>
public class SplashTests
{
    [Fact]
    public void J01_Splash()
    {
        // Reset first so the count reflects only this boot.
        GoogleAnalyticsV4.sessionsStarted = 0;
        Play.Boot();
        Assert.Equal(1, GoogleAnalyticsV4.sessionsStarted);
        Player.Wait(1.1f);
        Assert.Equal(1, Play.Find("Logo").GetComponent<UnityEngine.UI.Image>().color.a, 3);
        Assert.Equal("Splash", Engine.sceneName);
        // Total wait is now 2.4 seconds when the scene is expected to have changed.
        Player.Wait(1.3f);
        Assert.Equal("Main Scene", Engine.sceneName);
        foreach (string kept in new[] { "GAv4", "Music Manager", "Sound Manager", "Loading Controller", "Player Profile", "Ad Manager", "Level Pref Controller", "Firebase Manager" })
            Assert.NotNull(GameObject.Find(kept));
        Player.Wait(0.5f);
        Assert.Equal(0, LoadingController.instance.cover.color.a, 3);
        Assert.Empty(Engine.errors);
    }
}
