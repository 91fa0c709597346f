using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Covers the screen while a scene loads and uncovers the new one. The cover must be under this
/// object, so it survives the load with it.
/// </summary>
public class LoadingController : MonoBehaviour
{
    public Image cover;

    public static LoadingController instance;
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

    public void LoadSceneAnimation(string sceneName)
    {
        StartCoroutine(LoadScene(sceneName));
    }

    /// <summary>
    /// Runs on this kept object, so it goes on after the old scene is gone.
    /// </summary>
    private IEnumerator LoadScene(string sceneName)
    {
        // A paused game would freeze the fade.
        Time.timeScale = 1;
        cover.raycastTarget = true;
        cover.DOFade(1, 0.3f);
        yield return new WaitForSeconds(0.3f);

        SceneManager.LoadScene(sceneName);
        // The new scene is there from the next frame on.
        yield return null;
        yield return OpenSceneAnimation();
    }

    public IEnumerator OpenSceneAnimation()
    {
        cover.DOFade(0, 0.3f);
        yield return new WaitForSeconds(0.3f);
        cover.raycastTarget = false;
    }
}
