using System.Linq;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host does, from an empty engine and empty prefs.</summary>
static class Play
{
    /// <summary>Registers the scenes, loads "Splash" (the kept objects) and runs its first frame.</summary>
    public static void Boot()
    {
        Player.Start();
        GameController.currentLevel = 1;
        GameController.borderLevel = false;
        LevelGenerator.bowlType = BowlTypes.Bowl1;
        BowlController.chickType = ChickTypes.chick;
        RayCastController.disableInput = false;
        DifficultyManager.winCount = DifficultyManager.failCount = 0;
        LevelMapController.latestPlayedLevel = -1;
        UnityEngine.Random.InitState(7);
        Player.LoadFirstScene();
        Engine.Frame();
    }

    /// <summary>Boots, then loads a scene at once and runs its first frame.</summary>
    public static void Open(string scene)
    {
        Boot();
        Engine.LoadScene(scene);
        Engine.Frame();
    }

    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);
    public static bool Logged(string text) => Engine.log.Any(l => l.Contains(text));
}
