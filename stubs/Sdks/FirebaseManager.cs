// Stands in for the game's wrapper of Firebase sign-in and cloud database (kept across scenes
// like MusicManager). Pushing keeps the JSON of the JsonEditor beside it as the cloud copy. There is
// no sign-in service here: a sign-in shows the loading bar, then is refused with the error panel.
using System.Collections;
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

    public void LoginWithFacebook()
    {
        MainSceneUIManager.instance.DisplayLoadingPanel();
        StartCoroutine(RefuseSignIn());
    }

    IEnumerator RefuseSignIn()
    {
        yield return new WaitForSeconds(1);
        Debug.Log("[Firebase] sign-in refused: no sign-in service");
        MainSceneUIManager.instance.DisplayLoadingError();
    }

    public void PushUserDataOnFirebase()
    {
        cloudCopy = GetComponent<JsonEditor>().UserDataJSON();
        Debug.Log("[Firebase] user data pushed: " + cloudCopy);
    }
}
