/*
 * Loads saved level progress into the level map, shows it, and starts levels. Awake runs a
 * one-time progress reset when a marker key is missing. It then walks the levels in order,
 * clamping and summing stars, and stores the highest unlocked level and the star total. Only after
 * that does it refresh each island's lock panel and level buttons, which read that total. Start
 * focuses the camera, sets the map's top scroll bound and plays the opening animation. GoToLevel
 * hands the chosen level to GameController through static fields and records it so the map
 * refocuses on it when the player returns.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using System;

public class LevelMapController : MonoBehaviour
{
    public SpriteRenderer lockedIslandSpriteRenderer;

    public List<GameObject> levels;

    public List<GameObject> islands;

    public Transform minPointOfMap, maxPointOfMap;

    public List<GameObject> partLocks;

    public Transform Map;

    private int focusedLevel;
    /// <summary>
    /// Static, so it keeps its value across scene loads; -1 means no level has been chosen since it
    /// was initialized.
    /// </summary>
    public static int latestPlayedLevel=-1;


    public Text totalStarText;

    public GoogleAnalyticsV4 googleAnalytics;


    public void Awake()
    {
        // The marker key is written once, so this reset runs only on the first launch without it
        // and leaves level 1 unlocked with 0 stars.
        if (!PlayerPrefs.HasKey("version2Reset"))
        {
            PlayerPrefs.SetInt("version2Reset", 1);
            PlayerPrefs.Save();
            PlayerPrefsController.SetCurrentLevel(0);
            PlayerPrefsController.SetLevelStatus(1, 0);
            PlayerPrefsController.SetHighestLevelUnlocked(1);
            String eventName = "Unlocked Level Logs";
            Dictionary<string, object> attributes = new Dictionary<string, object>();
            attributes.Add("Level Index", "1");
            Fabric.Answers.Answers.LogCustom(eventName, attributes);
        }
        var totalEarnedStar = 0;
        // Stops at the first locked level; for example, with levels 1 to 4 unlocked and 5 locked,
        // the highest unlocked becomes 4. If every level is unlocked, the stored highest value is
        // left unchanged.
        for (var i = 0; i < levels.Count; i++)
        {
            var levelIndex = i + 1;
            var isLevelUnlocked = PlayerPrefsController.IsLevelUnlocked(levelIndex);
            if (isLevelUnlocked)
            {
                var starCount = PlayerPrefsController.GetLevelStatus(levelIndex);
                // Clamps the star count to 0..3 and writes it back, so later reads see a valid
                // value.
                if (starCount > 3)
                {
                    starCount = 3;
                }
                else if (starCount < 0)
                {
                    starCount = 0;
                }

                totalEarnedStar += starCount;
                PlayerPrefsController.SetLevelStatus(levelIndex, starCount);
            }
            else
            {
                
                PlayerPrefsController.SetHighestLevelUnlocked(levelIndex - 1);
                break;
            }
        }

        PlayerPrefsController.SetTotalEarnedStarCount(totalEarnedStar);
        CheckIslandsUnlockedStatus();
    }

    void Start()
    {
       
        var totalEarnedStar = PlayerPrefsController.GetTotalEarnedStarCount();
        totalStarText.text = totalEarnedStar.ToString();

        if (latestPlayedLevel == -1)
        {
            focusedLevel = PlayerPrefsController.GetHighestLevelUnlocked();
        }
        else
        {
            focusedLevel = latestPlayedLevel;
        }

        // Levels up to 10, including 0, focus on the first island instead of a single level
        // object.
        if (focusedLevel <= 10)
        {
           
            FocusCameraToLevel(islands[0].transform);
        }
        else if (focusedLevel > levels.Count)
        {
            
            FocusCameraToLevel(levels[levels.Count-1].transform);
        }
        else
        {
            
            // Level numbers start at 1 and list indices at 0.
            FocusCameraToLevel(levels[focusedLevel-1].transform);
        }

        var highestLevel = PlayerPrefsController.GetHighestLevelUnlocked();

        // The top bound sits 5 units above the highest unlocked level, or the last level once all
        // are finished. A stored value of 0 gives index -1 and throws.
        maxPointOfMap.position = Vector2.up*(levels[Math.Min(highestLevel, levels.Count)-1].transform.position.y+5);
        
        StartCoroutine(LoadingController.instance.OpenSceneAnimation());
        LogScreen();
    }

    private void FocusCameraToLevel(Transform level)
    {
        // A Vector2 converts to a Vector3 with z = 0, so the camera's x and z are both set to 0
        // here.
        Camera.main.transform.position = Vector2.up*level.position.y;
    }

    public void GoToLevel(int level)
    {   
        // Flags the last level of a group of ten when the next level is still locked; for example,
        // level 20 with 21 locked sets the flag, and level 20 with 21 unlocked clears it.
        if (level%10==0 && !PlayerPrefsController.IsLevelUnlocked(level+1))
        {
            GameController.borderLevel=true;
        }
        else
        {
            GameController.borderLevel=false;
        }
        
        GameController.currentLevel=level;
        latestPlayedLevel = level;
        LoadingController.instance.LoadSceneAnimation("Game Scene");
    }

    public void BackToMenu()
    {
        LoadingController.instance.LoadSceneAnimation("Main Scene");
    }

    void CheckIslandsUnlockedStatus()
    {
        
        // The first island has no star cap and is always shown as open.
        CheckIslandLevelUnlockedStatus(islands[0]);
        var totalEarnedStar = PlayerPrefsController.GetTotalEarnedStarCount();
        for (var i = 1; i < islands.Count; i++)
        {    
            
            // Island i opens once the star total reaches levelLockCaps[i]; cap index 0 is never
            // read. Locked islands get required and current star counts written into their lock
            // panel. Both branches still refresh each island's level buttons.
            if (totalEarnedStar >= LevelPrefController.instance.levelLockCaps[i] )
            {
                islands[i].transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
                islands[i].transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
                CheckIslandLevelUnlockedStatus(islands[i]);
            }
            else
            {
                islands[i].transform.GetChild(1).GetChild(0).GetChild(4).GetComponent<TextMeshPro>().text =
                    LevelPrefController.instance.levelLockCaps[i].ToString();
                islands[i].transform.GetChild(1).GetChild(0).GetChild(5).GetComponent<TextMeshPro>().text =
                    PlayerPrefsController.GetTotalEarnedStarCount().ToString();
                CheckIslandLevelUnlockedStatus(islands[i]);
                
            }
            
        }
        
    }

    void CheckIslandLevelUnlockedStatus(GameObject island)
    {
        try
        {
            var levelCount = island.transform.GetChild(0).childCount;
            for (var i = 0; i < levelCount; i++)
            {
                // Derives the level number from the island's sibling position, assuming ten levels
                // per island; for the island at sibling index 2, child i = 3 gives 2*10+3+1 = 24.
                var levelIndex = island.transform.GetSiblingIndex() * 10 + i + 1;
                var isLevelUnlocked = PlayerPrefsController.IsLevelUnlocked(levelIndex);
                if (isLevelUnlocked)
                {
                    island.transform.GetChild(0).GetChild(i).GetChild(0).GetChild(1).GetChild(2).gameObject
                        .SetActive(false);
                    island.transform.GetChild(0).GetChild(i).GetChild(0).GetChild(1).GetChild(1).gameObject
                        .SetActive(true);

                    island.transform.GetChild(0).GetChild(i).GetChild(0).GetChild(1).GetChild(0).gameObject
                        .SetActive(false);
                    island.transform.GetChild(0).GetChild(i).GetChild(0).GetChild(0).gameObject.SetActive(true);

                    island.transform.GetChild(0).GetChild(i).GetChild(0).GetChild(2).gameObject.SetActive(true);
                    island.transform.GetChild(0).GetChild(i).GetChild(0).GetChild(3).gameObject.SetActive(true);
                    var starCount = PlayerPrefsController.GetLevelStatus(levelIndex);
                    // Out-of-range star counts are clamped, logged to Answers and written back.
                    if (starCount < 0)
                    {
                        starCount = 0;
                        Fabric.Answers.Answers.LogCustom("Star count is not valid - 1", null);
                    }
                    else if(starCount > 3)
                    {
                        starCount = 3;
                        Fabric.Answers.Answers.LogCustom("Star count is not valid - 4", null);
                    }
                    PlayerPrefsController.SetLevelStatus(levelIndex, starCount);
                    // Turns on the first starCount star objects.
                    for (var j = 0; j < starCount; j++)
                    {
                        island.transform.GetChild(0).GetChild(i).GetChild(0).GetChild(0).GetChild(0).GetChild(j).gameObject
                            .SetActive(true);
                    }
                }
            }
        }
        catch (Exception e)
        {
            // If the hierarchy walk throws, the star total is rebuilt from levels 1 to the highest
            // unlocked, clamping each level. The error is recorded and the map scene is reloaded,
            // so Awake runs again with the corrected values.
            var highestLevel = PlayerPrefsController.GetHighestLevelUnlocked();
            var calculateTotalEarnedStar = 0;
            for(var i =0;i<highestLevel;i++)
            {
                var status = PlayerPrefsController.GetLevelStatus(i + 1);
                if (status<0 || status >3)
                {
                    status = Mathf.Clamp(status, 0, 3);
                    PlayerPrefsController.SetLevelStatus(i+1,status);
                }

                calculateTotalEarnedStar += status;

            }
            PlayerPrefsController.SetTotalEarnedStarCount(calculateTotalEarnedStar);
            Fabric.Crashlytics.Crashlytics.RecordCustomException("Map sahnesi kitlendi", "thrown exception", e.Message);
            UnityEngine.SceneManagement.SceneManager.LoadScene("Map Scene");
            
        }
    }

    private void LogScreen() {
        // Looks up the analytics object by its name, "GAv4", on each call.
        googleAnalytics =  GameObject.Find("GAv4").GetComponent<GoogleAnalyticsV4>();
        googleAnalytics.LogScreen("Map Scene");
    }
}
