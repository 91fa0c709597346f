// Stands in for the game's wrapper of Firebase sign-in and cloud database (kept across scenes
// like MusicManager). Pushing keeps the JSON of the JsonEditor beside it as the cloud copy.
using UnityEngine;

public class FirebaseManager : MonoBehaviour
{
    public static FirebaseManager instance;

    public string cloudCopy;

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

    public void PushUserDataOnFirebase()
    {
        cloudCopy = GetComponent<JsonEditor>().UserDataJSON();
        Debug.Log("[Firebase] user data pushed: " + cloudCopy);
    }
}
