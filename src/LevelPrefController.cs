using UnityEngine;

/// <summary>
/// Holds the stars needed to open each map island, from the LevelLockCapsData asset.
/// </summary>
public class LevelPrefController : MonoBehaviour
{
    public int[] levelLockCaps;

    public static LevelPrefController instance;
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            levelLockCaps = Resources.Load<LevelLockCapsData>("LevelLockCapsData").levelLockCaps;
        } else
        {
            Destroy(gameObject);
        }
    }
}
