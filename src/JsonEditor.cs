/*
 * Converts saved player progress between PlayerPrefsController and a JSON string. UserDataJSON
 * copies each stored value into the shared userData object through seven write steps and then
 * serializes it with JsonUtility. ReadFromJSON parses a string into userData and writes it back
 * through SavePlayerPrefs. Bowl and chick unlocks travel as "name:status" strings, and only names
 * in the fixed checkBowls and checkChicks lists are read or restored. UserDataJSON needs userData
 * to exist already, which Start or ReadFromJSON provides.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class JsonEditor : MonoBehaviour
{
    /// <summary>
    /// Shared by every write step and by serialization. Each call replaces its fields, so no stale
    /// values from a previous export remain.
    /// </summary>
    [HideInInspector]
    public StoredUserData userData;
    /// <summary>
    /// Each enum name, such as "Bowl1", is both the PlayerPrefs key and the text before the colon
    /// in a status entry.
    /// </summary>
    private List<BowlTypes> checkBowls;
    private List<ChickTypes> checkChicks;

    public JsonEditor()
    {
        this.checkBowls = new List<BowlTypes>()
        {
            BowlTypes.Bowl1,
            BowlTypes.Bowl2,
            BowlTypes.Bowl3,
            BowlTypes.Bowl4,
            BowlTypes.Bowl5,
            BowlTypes.Bowl6
        };
        this.checkChicks = new List<ChickTypes>()
        {
            ChickTypes.chick,
            ChickTypes.cockatoo,
            ChickTypes.eagle,
            ChickTypes.flamingo,
            ChickTypes.lovebird,
            ChickTypes.owl,
            ChickTypes.pelican,
            ChickTypes.penguin,
            ChickTypes.raven,
            ChickTypes.woodpecker
        };
    }

    private void Start()
    {
        // Starts with empty data so the write steps have an object to fill. ReadFromJSON later
        // replaces it with the parsed object.
        userData = new StoredUserData();
    }
    /// <summary>
    /// Each step sets an independent field, so their order does not change the result.
    /// </summary>
    public string UserDataJSON()
    {
        WriteGemCountToJSON();
        WriteLevelsStatusToJSON();
        WriteHighestLevelUnlockedToJSON();
        WriteCurrentBowlToJSON();
        WriteBowlsStatusToJSON();
        WriteCurrentChickToJSON();
        WriteChicksStatusToJSON();

        return JsonUtility.ToJson(userData);
    }

    public void ReadFromJSON(string dataJSON)
    {
        userData = JsonUtility.FromJson<StoredUserData>(dataJSON);
        Debug.Log(userData);
        SavePlayerPrefs(userData);
    }
    private void WriteGemCountToJSON()
    {
        userData.gemCount = PlayerPrefsController.GetGemCount();
    }
    private void WriteLevelsStatusToJSON()
    {
        List<int> levelsStatus = new List<int>();
        // Levels are 1-based but the list is 0-based. With highest level 3, entries 0..2 hold
        // levels 1..3. A highest level of 0 gives an empty list.
        for (int i = 1; i <= PlayerPrefsController.GetHighestLevelUnlocked(); i++)
        {
            levelsStatus.Add(PlayerPrefsController.GetLevelStatus(i));
        }
        userData.levelStatus = levelsStatus;
    }
    private void WriteHighestLevelUnlockedToJSON()
    {
        userData.highestLevelUnlocked = PlayerPrefsController.GetHighestLevelUnlocked();
    }
    private void WriteCurrentBowlToJSON()
    {
        userData.currentBowl = PlayerPrefsController.GetCurrentlySelectedBowl();
        Debug.Log(PlayerPrefsController.GetCurrentlySelectedBowl());
    }
    private void WriteBowlsStatusToJSON()
    {
        List<string> bowlsStatus = new List<string>();
        foreach (var bowl in checkBowls) 
        {
            // Only a status of 1 is exported, so every entry reads like "Bowl2:1". Bowls with any
            // other status are left out and keep their stored value on restore.
            if(PlayerPrefsController.GetBowlStatus(bowl.ToString()) == 1)
            {
                bowlsStatus.Add(bowl.ToString() + ":" + PlayerPrefsController.GetBowlStatus(bowl.ToString()));
            }
        }
        userData.bowlsStatus = bowlsStatus;
    }
    private void WriteCurrentChickToJSON()
    {
        userData.currentChick = PlayerPrefsController.GetCurrentlySelectedCharacter();
    }
    private void WriteChicksStatusToJSON()
    {
        List<string> chicksStatus = new List<string>();
        foreach (var chick in checkChicks)
        {
            // Same rule as for bowls: only chicks whose status is 1 are exported, as "name:1".
            if (PlayerPrefsController.GetCharacterStatus(chick.ToString()) == 1)
            {
                chicksStatus.Add(chick.ToString() + ":" + PlayerPrefsController.GetCharacterStatus(chick.ToString()));
            }
        }
        userData.chicksStatus = chicksStatus;
    }
    public void SavePlayerPrefs(StoredUserData userData)
    {
        // The gem count is cast to uint for the setter.
        PlayerPrefsController.SetGemCount((uint)userData.gemCount);

        // Clamping to at least 1 keeps level 1 playable when the data holds 0 or a negative value.
        PlayerPrefsController.SetHighestLevelUnlocked(Mathf.Max(userData.highestLevelUnlocked,1));

        // Reading the value back means the loop uses the clamped number, not the raw one from the
        // data.
        int highestLevelUnlocked = PlayerPrefsController.GetHighestLevelUnlocked();
        // The total is rebuilt by summing restored level statuses. For example, levelStatus
        // [3,2,1] with highest level 3 gives 6.
        int totalEarnedStarCount = 0;
        // Levels past the end of levelStatus keep their stored status, so empty data restores too.
        for (int i = 0; i < Mathf.Min(highestLevelUnlocked, userData.levelStatus.Count); i++)
        {
            
            PlayerPrefsController.SetLevelStatus(i + 1, userData.levelStatus[i]);
            totalEarnedStarCount += userData.levelStatus[i];
        }
        PlayerPrefsController.SetTotalEarnedStarCount(Mathf.Max(totalEarnedStarCount,0));

        PlayerPrefsController.SetCurrentlySelectedBowl(userData.currentBowl);
        PlayerPrefsController.SetCurrentlySelectedCharacter(userData.currentChick);

        // Each known chick is compared with every entry by the text before the colon. Names not in
        // checkChicks are ignored, and with duplicate names the last match wins. An entry with no
        // colon or a non-numeric value throws, leaving earlier settings already written.
        for (int i = 0; i < checkChicks.Count; i++)
        {
            for (int j = 0; j < userData.chicksStatus.Count; j++)
            {
                if(checkChicks[i].ToString() == userData.chicksStatus[j].Split(':')[0])
                {
                    PlayerPrefsController.SetCharacterStatus(checkChicks[i].ToString(), Int32.Parse(userData.chicksStatus[j].Split(':')[1]));
                }
            }
        }
        // Bowls are restored with the same matching rule as chicks.
        for (int i = 0; i < checkBowls.Count; i++)
        {
            Debug.Log(checkBowls.Count);
            for (int j = 0; j < userData.bowlsStatus.Count; j++)
            {
                if (checkBowls[i].ToString() == userData.bowlsStatus[j].Split(':')[0])
                {
                    PlayerPrefsController.SetBowlStatus(checkBowls[i].ToString(), Int32.Parse(userData.bowlsStatus[j].Split(':')[1]));
                    Debug.Log(userData.bowlsStatus[j].Split(':')[0]);
                }
            }
        }
    }
}
/// <summary>
/// Serializable so that JsonUtility writes and reads these public fields.
/// </summary>
[System.Serializable]
public class StoredUserData
{
    public int gemCount;
    public int highestLevelUnlocked;
    public string currentChick;
    public string currentBowl;
    /// <summary>
    /// The lists start empty, so the restore loops run zero times instead of failing when nothing
    /// was added.
    /// </summary>
    public List<int> levelStatus = new List<int>();
    public List<string> chicksStatus = new List<string>();
    public List<string> bowlsStatus = new List<string>();
}
