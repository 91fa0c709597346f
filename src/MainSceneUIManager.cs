/*
 * Runs the main menu: it animates the logos and slides, scales or fades each menu panel in and
 * out. Most panels move between the startPosition and finalPosition objects of their own
 * UIElementsAnimationPositions component. Awake publishes the static instance, sets the screen
 * flag and starts the logo shake loop. Start then reads saved values from PlayerPrefsController,
 * MusicManager and SoundManager, so those must be ready before this object's Start runs. The
 * loading methods work as a group: they coordinate the login panel, the error panel and an
 * input-blocking overlay image.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;
using Facebook.Unity;
using Firebase.Database;
using UnityEngine.SceneManagement;
using Lean.Localization;
using Fabric.Answers;

public class MainSceneUIManager : MonoBehaviour
{
    #region VARIABLES
    // VARIABLES
    ////////////
    [Header("Gem Count Text")]
    [Space(10)]
    public Text gemCountText;

    [Header("Level Text")]
    [Space(10)]
    public Text levelText;

    [Space(25)]
    public GameObject loginButton;

    [Header("Main Logos")]
    [Space(10)]
    public GameObject logo;
	public GameObject playLogo;

	[Header("Main Menu Buttons")]
	[Space(10)]
	public GameObject mainMenuShopButton;
	public GameObject mainMenuMoreGamesButton;
	public GameObject mainMenuPlayButton;
	public GameObject mainMenuDailyBonusButton;
	public GameObject mainMenuSettingsButton;

	[Header("Wrapper Panels")]
	[Space(10)]
	public GameObject wrapperShopPanel;
	public GameObject wrapperMoreGamesPanel;
	public GameObject wrapperDailBonusPanel;
    public GameObject notificationPermissionPanel;
    public GameObject advPanel;
    public GameObject chickzCatalog;

	[Header("Settings Panel")]
	[Space(10)]
    public GameObject wrapperSettingsPivot;
	public Image musicOnImage;
	public Image musicOffImage;
	public Image soundOnImage;
	public Image soundOffImage;
    public Image settingsBackground;
    public Image dailyBonusBackground;
    public Image loadingInputDisabler;

    /// <summary>
    /// Static, so any script can read it. Awake resets it each time this object wakes.
    /// </summary>
    public static bool isIPhoneX = false;
    public GameObject topWrapper;
    public GameObject topWrapperIphoneXPosition;

    public Button playButton;
    public Button facebookButton;

    /// <summary>
    /// Tracks the open state for SetSettingsPanel only. Calling EnableSettingsPanel or
    /// DisableSettingsPanel directly does not change it, so the next toggle still acts on the old
    /// value.
    /// </summary>
    bool settingsPanelStatus;
    #endregion

    #region FACEBOOK
    [Space(15)]
    public GameObject facebookShareBonusObject;
    public GameObject facebookShareCompletedTick;
    public GameObject restoreButton;
    public GameObject facebookLoginPanel;
    public GameObject loadingBar;
    public GameObject facebookErrorPanel;
    #endregion

    #region LOCALIZATION
    [Space(15)]
    public LeanLocalization localization;
    #endregion

    /// <summary>
    /// Each Awake overwrites this with the newest instance, with no check for an existing one.
    /// </summary>
    public static MainSceneUIManager instance;
    void Awake()
    {
        instance = this;
        // The flag is set only on an exact match of 1125 by 2436 pixels. Any other size, including
        // the same size with width and height swapped, leaves it false.
        if (Screen.width == 1125 && Screen.height == 2436)
        {
            isIPhoneX = true;
        } else
        {
            isIPhoneX = false;
        }
        // Starts a loop that never ends: each shake schedules the next one from its OnComplete
        // callback.
        ShakeLogo();
    }

    // Use this for initialization
    void Start()
    {
        // Slides the logo to world x = 0 over one second, after a 0.2 second delay, overshooting
        // slightly before it settles.
        logo.transform.DOMoveX(0, 1).SetEase(Ease.OutBack).SetDelay(0.2f);
        // A loop count of -1 with Yoyo pulses the scale down to 0.75 and back for as long as the
        // object lives.
        playLogo.transform.DOScale(0.75f, 1).SetLoops(-1, LoopType.Yoyo);
        // A status of 0 shows the login button; any other value hides it.
        SetFacebookLoginButtonStatus(PlayerPrefsController.GetPlayerLogInStatus());
        // Counts up from 0, so the saved gem total is animated on every scene load.
        UpdateGemCountText(0, PlayerPrefsController.GetGemCount());
        UpdateLevelText(PlayerPrefsController.GetHighestLevelUnlocked());
        SetMusicImage(MusicManager.instance.IsMusicActive());
        SetSoundImage(SoundManager.instance.IsSoundActive());
        // Copies the world position of the marker object, so its placement in the scene decides
        // where the top bar sits.
        if (isIPhoneX)
            topWrapper.transform.position = topWrapperIphoneXPosition.transform.position;
	}

    void ShakeLogo()
    {
        // Each run waits a random 2 to 3.5 seconds, shakes the scale by 5% for one second, then
        // calls ShakeLogo again. For example, a delay of 2.7 seconds means the next shake starts
        // 3.7 seconds after this call.
        logo.transform.DOShakeScale(1, Vector2.one * 0.05f, 6, 0, true).SetDelay(Random.Range(2, 3.5f)).OnComplete(()=>
        {
            ShakeLogo();
        });
    }
    
	// SHOP PANEL
	public void EnableShopPanel()
	{
        // Overwrites the inspector field on every call with the first grandchild of the Purchaser
        // object. Purchaser.instance must exist, and its child hierarchy must have at least that
        // depth.
        wrapperShopPanel = Purchaser.instance.gameObject.transform.GetChild(0).GetChild(0).gameObject;
		// Opening takes 0.4 seconds with an overshoot, while DisableShopPanel closes in 0.2
		// seconds with InBack.
		wrapperShopPanel.transform.DOLocalMove(wrapperShopPanel.GetComponent<UIElementsAnimationPositions>().finalPosition.transform.localPosition, 0.4f).SetEase(Ease.OutBack);
        PlayerProfile.instance.SetClickOnStorePage();
        Debug.Log(PlayerProfile.instance.GetClickOnStorePage());
	}
	public void DisableShopPanel()
	{
		wrapperShopPanel = Purchaser.instance.gameObject.transform.GetChild(0).GetChild(0).gameObject;
		wrapperShopPanel.transform.DOLocalMove(wrapperShopPanel.GetComponent<UIElementsAnimationPositions>().startPosition.transform.localPosition, 0.2f).SetEase(Ease.InBack);
    }

	public void SetSettingsPanel()
	{
		// Decides from the flag before flipping it, so the flag always holds the state the panel
		// was just put in.
		if (settingsPanelStatus == false)
		{
			EnableSettingsPanel();
		} else
		{
			DisableSettingsPanel();
		}
        settingsPanelStatus = !settingsPanelStatus;
	}

	// SETTINGS PANEL
	public void EnableSettingsPanel()
    {
        settingsBackground.enabled = true;
		// Opens by scaling up from zero to this fixed factor rather than to one. The background
		// image is switched on at once, not faded.
		wrapperSettingsPivot.transform.DOScale(Vector3.one * 0.8261648f, 0.5f).SetEase(Ease.OutBack);
    }

    public void DisableSettingsPanel()
    {
        settingsBackground.enabled = false;
        // A scale of zero hides the panel, but the tween still runs with an OutBack ease over half
        // a second.
        wrapperSettingsPivot.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.OutBack);
    }

    // MORE GAMES PANEL
    public void EnableMoreGamesPanel()
    {
        wrapperMoreGamesPanel.transform.DOLocalMove(wrapperMoreGamesPanel.GetComponent<UIElementsAnimationPositions>().finalPosition.transform.localPosition, 0.4f).SetEase(Ease.OutBack);
    }

    public void DisableMoreGamesPanel()
    {
        wrapperMoreGamesPanel.transform.DOLocalMove(wrapperMoreGamesPanel.GetComponent<UIElementsAnimationPositions>().startPosition.transform.localPosition, 0.4f).SetEase(Ease.OutBack);
    }

    // DAILY BONUS PANEL
    public void EnableDailyBonusPanel()
    {
        // Fades the backdrop to 60% opacity while the panel slides in.
        dailyBonusBackground.DOFade(0.6f, 0.5f);
        wrapperDailBonusPanel.transform.DOLocalMove(wrapperDailBonusPanel.GetComponent<UIElementsAnimationPositions>().finalPosition.transform.localPosition, 0.4f).SetEase(Ease.OutBack);
    }

    public void DisableDailyBonusPanel()
    {
        dailyBonusBackground.DOFade(0, 0.5f);
        // No ease is set here, so this close uses DOTween's default ease, unlike the open.
        wrapperDailBonusPanel.transform.DOLocalMove(wrapperDailBonusPanel.GetComponent<UIElementsAnimationPositions>().startPosition.transform.localPosition, 0.2f);
    }

    public void UpdateGemCountText(int startValue, int endValue)
    {
        float currentGemCount = startValue;
		// Tweens a local float that the closures capture. A second call before the first finishes
		// starts a separate tween, and both write the text until the first one ends.
		DOTween.To(() => currentGemCount, x => currentGemCount = x, endValue, 1).OnUpdate(() =>
		{
            // Truncates the value for display. Going from 0 to 50 over one second, the text steps
            // 0, 1, …, 50, and the final update lands exactly on endValue.
            gemCountText.text = ((int)currentGemCount).ToString();
		});
    }

    public void UpdateLevelText(int level)
    {
        // Concatenating with an empty string turns the int into its decimal text.
        levelText.text = "" + level;
    }

    public void SetMusicImage(bool isActive)
    {
        // Only the off image is switched; musicOnImage keeps whatever state the scene gave it.
        if (isActive)
        {
            musicOffImage.enabled = false;
        } else
        {
            musicOffImage.enabled = true;
        }
    }

	public void SetSoundImage(bool isActive)
	{
		if (isActive)
		{
            soundOffImage.enabled = false;
		}
		else
		{
            soundOffImage.enabled = true;
		}
	}

    public void EnablePlayButton()
    {
        playButton.interactable = true;
    }

    public void DisablePlayButton()
    {
        playButton.interactable = false;
    }

    public void SetAnimationOfFacebookShareGiftObject(bool status)
    {
        if (status == true)
        {
            // Shakes the rotation for 0.3 seconds, and a loop count of -1 repeats it without end
            // until the object is killed.
            facebookShareBonusObject.transform.DOShakeRotation(0.3f, Vector3.one * 5, 10, 90, true).SetLoops(-1).SetEase(Ease.Linear);
        }
        else
        {
            // DOKill stops every tween on this transform without completing it, so the rotation
            // stays wherever the shake left it.
            facebookShareBonusObject.transform.DOKill();
        }
    }

    public void SetFacebookButton(bool status)
    {
        facebookButton.interactable = status;
    }

    public void SetNotificationPermissionPopUp(bool status)
    {
        notificationPermissionPanel.SetActive(status);
    }

	// ADV PANEL
    public void EnableAdvPanel()
    {
        advPanel.transform.DOLocalMove(advPanel.GetComponent<UIElementsAnimationPositions>().finalPosition.transform.localPosition, 0.4f).SetEase(Ease.OutBack);
    }

    public void DisableAdvPanel()
    {
        advPanel.transform.DOLocalMove(advPanel.GetComponent<UIElementsAnimationPositions>().startPosition.transform.localPosition, 0.4f).SetEase(Ease.OutBack);
        // Closing the ad panel is what triggers the daily bonus check, so the bonus flow always
        // follows the ad panel.
        DailyBonusController.instance.CheckDailyBonus();
    }

    // CHICKZ CATALOG PANEL
    public void EnableChickzCatalog()
    {
        chickzCatalog.transform.DOLocalMove(chickzCatalog.GetComponent<UIElementsAnimationPositions>().finalPosition.transform.localPosition, 0.4f).SetEase(Ease.OutBack);
    }

    public void DisableChickzCatalog()
    {
        chickzCatalog.transform.DOLocalMove(chickzCatalog.GetComponent<UIElementsAnimationPositions>().startPosition.transform.localPosition, 0.4f).SetEase(Ease.OutBack);
    }

    public void ButtonClickEffect(GameObject wrapper)
    {
        // Shrinks the wrapper to 85% over 0.3 seconds, then restores it over another 0.3 seconds.
        wrapper.transform.DOScale(0.85f, 0.3f).OnComplete(() =>
        {
            // Restores to an absolute scale of one, so a wrapper whose scene scale was not one
            // ends at one.
            wrapper.transform.DOScale(1f, 0.3f); 
        });
    }

    public void SetFacebookLoginPanelActive(bool status)
    {
        if (status == true)
        {
            facebookLoginPanel.transform.DOLocalMove(facebookLoginPanel.GetComponent<UIElementsAnimationPositions>().finalPosition.transform.localPosition, 0.4f).SetEase(Ease.OutBack);
        } else
        {
            facebookLoginPanel.transform.DOLocalMove(facebookLoginPanel.GetComponent<UIElementsAnimationPositions>().startPosition.transform.localPosition, 0.2f).SetEase(Ease.InBack); 
        }
    }

    public void SetFacebookErrorPanelActive(bool status)
    {
        if (status == true)
        {
            facebookErrorPanel.transform.DOLocalMove(facebookErrorPanel.GetComponent<UIElementsAnimationPositions>().finalPosition.transform.localPosition, 0.4f).SetEase(Ease.OutBack);
        }
        else
        {
            facebookErrorPanel.transform.DOLocalMove(facebookErrorPanel.GetComponent<UIElementsAnimationPositions>().startPosition.transform.localPosition, 0.2f).SetEase(Ease.InBack);
        }
    }

    public void DisplayLoadingPanel()
    {
        // Closes the login and error panels first, so only the loading bar shows while the overlay
        // is up.
        SetFacebookLoginPanelActive(false);
        SetFacebookErrorPanelActive(false);
        // Darkens the overlay to 70%. Turning on raycastTarget makes it catch clicks, which blocks
        // the UI underneath until DisplayLoadingError or HideLoadingPanel turns it off.
        loadingInputDisabler.DOFade(0.7f, 0.25f);
        loadingInputDisabler.raycastTarget = true;
        loadingBar.SetActive(true);
    }

    public void DisplayLoadingError()
    {
        // Differs from HideLoadingPanel only in showing the error panel instead of hiding it.
        SetFacebookErrorPanelActive(true);
        loadingInputDisabler.DOFade(0, 0.25f);
        loadingInputDisabler.raycastTarget = false;
        loadingBar.SetActive(false);
    }

    public void HideLoadingPanel()
    {
        SetFacebookErrorPanelActive(false);
        loadingInputDisabler.DOFade(0, 0.25f);
        loadingInputDisabler.raycastTarget = false;
        loadingBar.SetActive(false);
    }

    public void SetFacebookLoginButtonStatus(int status)
    {
        // Zero means not logged in, so the login button is shown.
        if (status == 0)
        {
            loginButton.SetActive(true);
        }
        else
        {
            loginButton.SetActive(false);
        }
    }
}
