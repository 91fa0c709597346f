/*
 * Drives a five-star rating panel. ChangeRating shows the first index+1 star images and stores the
 * choice, and Rate acts on that choice, records analytics and profile usage, then slides the panel
 * away through SetRateUsPanelActive. Setting openGameOverPanelOnClose before closing makes the
 * close hand off to the time-over or game-over panel, and the flag is cleared so this happens
 * once.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class RateUsController : MonoBehaviour
{
    public bool openGameOverPanelOnClose = false;
    public GameObject rateUsPanel;
    public GameObject[] images;
    /// <summary>
    /// Zero-based star index: 0 means one star and 4 means five.
    /// </summary>
    int rateIndex = 0;
    public static RateUsController instance;


    private void Awake()
    {
        instance = this;
    }

    public void Start()
    {
        // Preselects four stars, so pressing Rate without touching the stars counts as four.
        ChangeRating(3);
    }

    public void Rate()
    {
        // Only four or five stars (index 3 or 4) open the store page; lower ratings still run
        // everything below.
        if (rateIndex > 2)
        {
            string url = "market://details?id=com.torvidex.chickz";
            UnityEngine.Application.OpenURL(url);
        }

        PlayerPrefsController.SetRateUsStatus();
        // The PlayerPrefs key is set before the Adjust event is sent, so the event goes out only
        // on the first Rate on this device; any exception is swallowed.
        if (!UnityEngine.PlayerPrefs.HasKey("mtoj3d"))
        {
            try
            {
                UnityEngine.PlayerPrefs.SetInt("mtoj3d", 1);
                com.adjust.sdk.AdjustEvent adjustEvent = new com.adjust.sdk.AdjustEvent("mtoj3d");
                com.adjust.sdk.Adjust.trackEvent(adjustEvent);
            }
            catch (System.Exception) { }
        }

        if (MainSceneUIManager.instance != null)
        {
        }

        // The star count is reported one-based, so index 3 logs "4".
        Fabric.Answers.Answers.LogCustom("Rate Us Completed", new System.Collections.Generic.Dictionary<string, object> { { "Star Count", (rateIndex + 1).ToString() } });
        PlayerProfile.instance.SetRateUsUsage();
        Debug.Log(PlayerProfile.instance.GetRateUsUsage());

        SetRateUsPanelActive(false);


    }

    public void ChangeRating(int index)
    {
        rateIndex = index;

        // Needs at least five entries in images; index 2 shows images 0 to 2 and hides 3 and 4.
        for (int i = 0; i < 5; i++)
        {
            if (i <= index)
            {
                images[i].gameObject.SetActive(true);
            }
            else
            {
                images[i].gameObject.SetActive(false);
            }
        }

    }



    public void SetRateUsPanelActive(bool status)
    {
        if (status)
        {
            // Both target positions come from the panel's UIElementsAnimationPositions component:
            // opening takes 0.4 s with OutBack, closing 0.2 s with InBack.
            rateUsPanel.transform.DOLocalMove(rateUsPanel.GetComponent<UIElementsAnimationPositions>().finalPosition.transform.localPosition, 0.4f).SetEase(Ease.OutBack);
        }
        else
        {
            rateUsPanel.transform.DOLocalMove(rateUsPanel.GetComponent<UIElementsAnimationPositions>().startPosition.transform.localPosition, 0.2f).SetEase(Ease.InBack);

            if (openGameOverPanelOnClose)
            {
                openGameOverPanelOnClose = false;
                if (GameController.instance.timeOver)
                {
                    GameSceneUIManager.instance.DisplayTimeOverPanel();
                }
                else
                {
                    GameSceneUIManager.instance.DisplayGameOverPanel();
                }

            }

        }
    }
}
