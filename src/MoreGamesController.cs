/*
 * Opens a store listing chosen by index and logs a custom Answers event naming the game. Only ids
 * 0, 1 and 2 open a page and log an event. Every call, whatever the id, still increments the
 * player profile's more games usage count.
 */
using Fabric.Answers;
using System.Collections.Generic;
using UnityEngine;

public class MoreGamesController : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    public void OpenStorePage(int id)
    {
        if (id == 0)
        {
			string url = "market://details?id=com.torvidex.gizlikelime";
			Application.OpenURL(url);
            const string EVENT_NAME = "More Games Clicked";
			Dictionary<string, object> attributes = new Dictionary<string, object>();
            attributes.Add("Game", "Hidden Wordz");
            Answers.LogCustom(EVENT_NAME, attributes);
        }
        else if (id == 1)
        {
            string url = "market://details?id=com.torvidex.wordtemple";
            Application.OpenURL(url);
            const string EVENT_NAME = "More Games Clicked";
            Dictionary<string, object> attributes = new Dictionary<string, object>();
            attributes.Add("Game", "Word Temple");
            Answers.LogCustom(EVENT_NAME, attributes);
        }
        else if (id == 2)
        {
            string url = "market://details?id=com.torvidex.quizbie";
            Application.OpenURL(url);
            const string EVENT_NAME = "More Games Clicked";
            Dictionary<string, object> attributes = new Dictionary<string, object>();
            attributes.Add("Game", "Quizbie");
            Answers.LogCustom(EVENT_NAME, attributes);
        }

        // Runs for every id, including ones that matched no branch.
        PlayerProfile.instance.SetMoreGamesUsage();
        Debug.Log(PlayerProfile.instance.GetMoreGamesUsage());
    }
}
