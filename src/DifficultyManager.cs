using UnityEngine;

/// <summary>
/// Counts the wins and fails of this launch; LevelGenerator reads them to switch the auto-hit
/// helper off for strong players or on for players who struggle.
/// </summary>
public class DifficultyManager : MonoBehaviour
{
    public static int winCount;
    public static int failCount;

    public void SetGameHardest()
    {
        GetComponent<InputController>().levelAutoHitActive = false;
        GetComponent<AutoHit>().enabled = false;
        GetComponent<AutoHit>().autoHand.SetActive(false);
    }

    public void SetGameEasier()
    {
        GetComponent<InputController>().levelAutoHitActive = true;
        GetComponent<AutoHit>().enabled = true;
        GetComponent<AutoHit>().autoHand.SetActive(true);
    }
}
