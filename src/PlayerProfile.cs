using UnityEngine;

/// <summary>
/// Counts how often the player opens the shop, the more-games links and the rate-us prompt. The
/// counts are stored, so they add up across launches.
/// </summary>
public class PlayerProfile : MonoBehaviour
{
    private const string clickOnStorePageKey = "clickOnStorePage";
    private const string moreGamesUsageKey = "moreGamesUsage";
    private const string rateUsUsageKey = "rateUsUsage";

    public static PlayerProfile instance;
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        } else
        {
            Destroy(gameObject);
        }
    }

    public int GetClickOnStorePage()
    {
        return PlayerPrefs.GetInt(clickOnStorePageKey, 0);
    }

    public void SetClickOnStorePage()
    {
        PlayerPrefs.SetInt(clickOnStorePageKey, GetClickOnStorePage() + 1);
    }

    public int GetMoreGamesUsage()
    {
        return PlayerPrefs.GetInt(moreGamesUsageKey, 0);
    }

    public void SetMoreGamesUsage()
    {
        PlayerPrefs.SetInt(moreGamesUsageKey, GetMoreGamesUsage() + 1);
    }

    public int GetRateUsUsage()
    {
        return PlayerPrefs.GetInt(rateUsUsageKey, 0);
    }

    public void SetRateUsUsage()
    {
        PlayerPrefs.SetInt(rateUsUsageKey, GetRateUsUsage() + 1);
    }
}
