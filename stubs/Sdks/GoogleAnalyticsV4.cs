// Stands in for the Google Analytics v4 plug-in's GoogleAnalyticsV4 component. Sessions and
// screens are recorded and printed; the object keeps itself across scenes like MusicManager.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public static GoogleAnalyticsV4 instance;

    public static int sessionsStarted;
    public static List<string> loggedScreens = new List<string>();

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

    public void StartSession()
    {
        sessionsStarted++;
        Debug.Log("[GoogleAnalytics] StartSession");
    }

    public void LogScreen(string title)
    {
        loggedScreens.Add(title);
        Debug.Log("[GoogleAnalytics] LogScreen " + title);
    }
}
