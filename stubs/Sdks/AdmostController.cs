// Stands in for the game's wrapper of the Admost ad SDK (on the "Ad Manager" object, kept across
// scenes like MusicManager). No ad network: no ad is ever loaded unless a test sets adLoaded.
using UnityEngine;

public class AdmostController : MonoBehaviour
{
    public static AdmostController instance;

    public bool hideBanner;
    public bool adLoaded;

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

    public bool isReady(bool rewarded)
    {
        return adLoaded;
    }
}
