using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// State of the level being played, beside LevelGenerator on the Game Scene controller object.
/// The static fields carry the chosen level from the map into the Game Scene.
/// </summary>
public class GameController : MonoBehaviour
{
    public static int currentLevel = 1;
    /// <summary>
    /// A 10th level whose next level is still locked; finishing it shows the gift egg.
    /// </summary>
    public static bool borderLevel;

    public Text numberOfUnitObjectsInBowlText;

    public uint earnedGem;
    public int totalStarEarned;
    public bool levelFinished;
    public bool timeOver;
    public bool countdownActive;
    public bool extraGemCollected;

    public static GameController instance;
    void Awake()
    {
        instance = this;
    }

    public void UpdateNumberOfUnitObjectsInBowlText(uint numberOfUnitObjectsInBowl)
    {
        numberOfUnitObjectsInBowlText.text = numberOfUnitObjectsInBowl.ToString();
    }

    public void LevelCompleted()
    {
        LevelFinishEvents(false);
    }

    /// <summary>
    /// Runs once per level; later calls, for example a second landing, do nothing.
    /// </summary>
    public void LevelFinishEvents(bool timeOver)
    {
        if (levelFinished)
            return;
        levelFinished = true;

        GetComponent<LevelGenerator>().StopTimer();

        if (!timeOver)
        {
            // Stars are kept only when better than the stored ones.
            if (totalStarEarned > PlayerPrefsController.GetLevelStatus(currentLevel))
            {
                PlayerPrefsController.SetLevelStatus(currentLevel, totalStarEarned);
            }
            if (currentLevel + 1 > PlayerPrefsController.GetHighestLevelUnlocked())
            {
                PlayerPrefsController.SetHighestLevelUnlocked(currentLevel + 1);
            }
            DifficultyManager.winCount++;
        } else
        {
            DifficultyManager.failCount++;
        }

        // Until the player has rated, the rate-us panel comes first; closing it opens the game-over
        // or time-over panel.
        if (!timeOver && borderLevel)
        {
            GetComponent<TappingGiftController>().SetActive(true);
        } else if (PlayerPrefs.GetInt(ConstantsPlayerPrefKeys.rateUsCompleted) != 1)
        {
            RateUsController.instance.SetRateUsPanelActive(true);
        } else if (timeOver)
        {
            GameSceneUIManager.instance.DisplayTimeOverPanel();
        } else
        {
            GameSceneUIManager.instance.DisplayGameOverPanel();
        }
    }

    public void NextLevel()
    {
        currentLevel++;
        LevelMapController.latestPlayedLevel = currentLevel;
        borderLevel = currentLevel % 10 == 0 && !PlayerPrefsController.IsLevelUnlocked(currentLevel + 1);
        LoadingController.instance.LoadSceneAnimation("Game Scene");
    }
}
