/*
 * Drives the game-scene HUD and its end-of-level panels, mainly through DOTween tweens and a
 * static instance that other scripts call. Start caches the bowl count, shows the level and audio
 * toggles, and builds a frozen chick preview that both end panels reuse. During play,
 * ShowRequiredChicksForStar must run before StarCount, which turns the bowl count into 0 to 3
 * stars on GameController. DisplayGameOverPanel and DisplayTimeOverPanel slide their wrapper in
 * and count totals up from zero, and only the game-over path saves gems and advances the stored
 * level.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Rendering;

public class GameSceneUIManager : MonoBehaviour
{
    public Text gemCountText, levelText, gameOverLevelText, timeText, gameOverEarnedGemText, gameOverNumberOfUnitObjectsInBowlText,
                        timeOverEarnedGemText, timeOverNumberOfUnitObjectsInBowlText;
   
    public GameObject wrapperPause, wrapperMainMenu, wrapperGameOver, wrapperTimeOver, wrapperTimeInGame;
    public GameObject pauseMenuBack;

    public Image musicOffImage, soundOffImage, pauseButton, retryButton;

    /// <summary>
    /// Set in Awake, so other scripts can reach it from their Start without looking it up.
    /// </summary>
    public static GameSceneUIManager instance;

    public GameObject turningBackStarUI, turningBackGemUI, newRecordUI, gameOverTargetPos, gameOverTargetPosIphoneX,
                    moreStarButtonUI, moreGemButtonUI, starBackUI, counterBarUI, chicksCounterParentUI, timeOverChicksCounterParentUI;

    
    public Image[] starsInGame = new Image[3];

    public Image[] earnedStars = new Image[3];

    public Text[] starCountText = new Text[3], gameOverStarCountText = new Text[3];

    public Image inputDisabler, pauseInputDisabler;

    public Sprite inGameFillStar, inPopFillStar, emptyStar;

    /// <summary>
    /// Colour for the star threshold labels already reached; labels not reached turn white.
    /// </summary>
    private Color32 starBlue = new Color32(7, 96, 126, 255);

    /// <summary>
    /// Chick count needed for each of the three stars, in ascending order; it stays null until
    /// ShowRequiredChicksForStar runs, and StarCount reads it.
    /// </summary>
    private int[] levelStars;


    /// <summary>
    /// Read in Start and refreshed by StarCount; both end panels count up to this value.
    /// </summary>
    private uint numberOfUnitObjectsInBowl;

    public Button nextLevelButton;


    /// <summary>
    /// Chick preview built in SetChickTypeOnGameOver; DisplayTimeOverPanel moves this same object
    /// rather than making a new one.
    /// </summary>
    private GameObject unitObject;

    /// <summary>
    /// Added to every star delay and never reset, so the reveals are staggered by 0.5 s each.
    /// </summary>
    private float starDelays = 0f;

    public void Awake()
    {
        instance = this;
    }

    public void Start()
    {
        // Caches the count so an end panel shown before any StarCount call still has a number to
        // count up to.
        numberOfUnitObjectsInBowl = BowlController.instance.GetNumberOfUnitObjectsInBowl();

        UpdateLevelText(GameController.currentLevel);
        SetMusicImage(MusicManager.instance.IsMusicActive());
        SetSoundImage(SoundManager.instance.IsSoundActive());
        SetChickTypeOnGameOver();
    }

    //Pause Menu
    public void EnablePausePanel()
    {
        // Killing running tweens first lets a quick open after a close start cleanly, instead of
        // two fades fighting.
        pauseInputDisabler.DOKill();
        pauseMenuBack.transform.DOKill();

        pauseInputDisabler.DOFade(0.71f, 0.25f);
        pauseMenuBack.transform.DOScaleX(1.391059f, 0.25f).OnComplete(delegate
        {
            // Time is frozen only after the 0.25 s open finishes, since tweens using scaled time
            // would stall at timeScale 0.
            Time.timeScale = 0f;
        });

        // The dimmer catches raycasts so clicks on the game behind the pause menu are blocked.
        pauseInputDisabler.raycastTarget = true;
    }

    public void DisablePausePanel()
    {
        // Time runs again first, so the closing tweens are not frozen.
        Time.timeScale = 1f;
        pauseInputDisabler.DOKill();
        pauseMenuBack.transform.DOKill();

        pauseInputDisabler.DOFade(0f, 0.25f);
        pauseMenuBack.transform.DOScaleX(0f, 0.25f);

        pauseInputDisabler.raycastTarget = false;
    }

    public void UpdateGemCountText(uint levelGemCount)
    {
        gemCountText.text = levelGemCount.ToString();
    }

    public void UpdateLevelText(int level)
    {
        levelText.text = level.ToString();
    }

    /// <summary>
    /// The "off" overlay is shown only when music is inactive; SetSoundImage does the same for
    /// sound.
    /// </summary>
    public void SetMusicImage(bool isActive)
    {
        if (isActive)
        {
            musicOffImage.enabled = false;
        }
        else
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

    void SetChickTypeOnGameOver()
    {
        // Capitalises the first letter of the enum name, so a value named yellow gives "Yellow".
        string chickType = BowlController.chickType.ToString()[0].ToString().ToUpper() + BowlController.chickType.ToString().Substring(1);

        // Path pattern is AllChicks/<Type>/Bird <Type> 0, for example AllChicks/Yellow/Bird Yellow
        // 0.
        unitObject = Instantiate(Resources.Load("AllChicks/" + chickType + "/Bird " + chickType + " " + 0)) as GameObject;
        
        // Physics is turned off so the preview does not fall or collide while shown as a UI icon.
        unitObject.GetComponent<Rigidbody2D>().simulated = false;
        unitObject.transform.SetParent(chicksCounterParentUI.transform);
        unitObject.transform.localScale =  Vector2.one * 49f;
        unitObject.transform.localPosition = new Vector2(-160f, 106f);

        // Raised sorting order keeps the sprite drawing above the panel it sits in.
        unitObject.transform.GetComponent<SortingGroup>().sortingOrder = 2001;
    }

    
    public void DisplayGameOverPanel()
    {
        // Screens whose ratio is below 0.56 use a separate target, so the panel lands in a
        // different spot on those displays.
        if (OptimizationScaler.ScreenRate() < .56)
        {
            instance.wrapperGameOver.transform.DOMove(gameOverTargetPosIphoneX.transform.position, 0.75f).SetEase(Ease.OutBack).SetDelay(0.25f);
        }
        else
        {
            instance.wrapperGameOver.transform.DOMove(gameOverTargetPos.transform.position, 0.75f).SetEase(Ease.OutBack).SetDelay(0.25f);
        }
        

        // The extra-gem and extra-star buttons work only when an ad is ready; the gem one also
        // stays off once the extra gem has been collected.
        if (AdmostController.instance.isReady(true))
        {
            if(!GetComponent<GameController>().extraGemCollected)
            {
                moreGemButtonUI.GetComponent<Button>().interactable = true;
            }
                
            moreStarButtonUI.GetComponent<Button>().interactable = true;
        }
        else
        {
            moreGemButtonUI.GetComponent<Button>().interactable = false;
            moreStarButtonUI.GetComponent<Button>().interactable = false;
        }

        instance.wrapperMainMenu.SetActive(false);

        gameOverLevelText.text = "LVL " + GameController.currentLevel.ToString();

        inputDisabler.DOFade(0.71f, 0.5f);
        inputDisabler.raycastTarget = true;

        // For any total but 2, the star button is shrunk to zero and the gem box and counter are
        // laid out without it; with exactly 2 stars the layout is left as is.
        if (GameController.instance.totalStarEarned != 2)
        {
            RectTransform rectGem = starBackUI.GetComponent<RectTransform>();
            rectGem.sizeDelta = new Vector2(376.4f, 339.6f);
            moreGemButtonUI.GetComponent<RectTransform>().anchoredPosition = new Vector2(-21f, -313f);
            moreStarButtonUI.transform.localScale = Vector2.zero;
            counterBarUI.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -34f);

            turningBackGemUI.SetActive(true);
            // Each 0.1 s step adds 3.6 degrees, looping incrementally, so it turns a full circle
            // every second and never stops.
            turningBackGemUI.transform.DORotate(Vector3.forward * 3.6f, 0.1f, RotateMode.Fast).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear).SetRelative();

            turningBackStarUI.SetActive(true);
            turningBackStarUI.transform.DORotate(Vector3.forward * 3.6f, 0.1f, RotateMode.Fast).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear).SetRelative();
        }
        else
        {
            turningBackGemUI.SetActive(true);
            turningBackGemUI.transform.DORotate(Vector3.forward * 3.6f, 0.1f, RotateMode.Fast).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear).SetRelative();

            turningBackStarUI.SetActive(true);
            turningBackStarUI.transform.DORotate(Vector3.forward * 3.6f, 0.1f, RotateMode.Fast).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear).SetRelative();
        }

        DisplayEarnedStars();


        float tempNumberOfUnitObjectsInBowl = 0f;
        // SetRelative from a start of 0 ends at the target, so the text counts 0, 1, 2 ... up to
        // the bowl count over 1 s, starting after the panel's 0.75 s slide.
        DOTween.To(() => tempNumberOfUnitObjectsInBowl, x => tempNumberOfUnitObjectsInBowl = x, numberOfUnitObjectsInBowl, 1f)
                        .SetRelative().SetDelay(0.75f).SetEase(Ease.Linear).OnUpdate(delegate
        {
            gameOverNumberOfUnitObjectsInBowlText.text = ((int)tempNumberOfUnitObjectsInBowl).ToString();
        });

        float tempGem = 0f;
        DOTween.To(() => tempGem, x => tempGem = x, GameController.instance.earnedGem, 1f)
                  .SetRelative().SetDelay(0.75f).SetEase(Ease.Linear).OnUpdate(delegate
        {
            gameOverEarnedGemText.text = ((int)tempGem).ToString();
        });

        // Progress is saved straight away while the counters are still animating; the stored level
        // becomes the current one plus 1.
        PlayerPrefsController.IncreaseGemCount(GameController.instance.earnedGem);
        PlayerPrefsController.SetCurrentLevel((uint)(GameController.currentLevel + 1));
    }

    /// <summary>
    /// Same slide, dimmer and count-up as the game-over panel, but nothing is written to
    /// PlayerPrefsController.
    /// </summary>
    public void DisplayTimeOverPanel()
    {
        if (OptimizationScaler.ScreenRate() < .56)
        {
            instance.wrapperTimeOver.transform.DOMove(gameOverTargetPosIphoneX.transform.position, 0.75f).SetEase(Ease.OutBack).SetDelay(0.25f);
        }
        else
        {
            instance.wrapperTimeOver.transform.DOMove(gameOverTargetPos.transform.position, 0.75f).SetEase(Ease.OutBack).SetDelay(0.25f);
        }


        inputDisabler.DOFade(0.71f, 0.5f);
        inputDisabler.raycastTarget = true;


        float tempNumberOfUnitObjectsInBowl = 0f;
        DOTween.To(() => tempNumberOfUnitObjectsInBowl, x => tempNumberOfUnitObjectsInBowl = x, numberOfUnitObjectsInBowl, 1f)
                        .SetRelative().SetDelay(0.75f).SetEase(Ease.Linear).OnUpdate(delegate
        {
            timeOverNumberOfUnitObjectsInBowlText.text = ((int)tempNumberOfUnitObjectsInBowl).ToString();
        });

        float tempGem = 0f;
        DOTween.To(() => tempGem, x => tempGem = x, GameController.instance.earnedGem, 1f)
                  .SetRelative().SetDelay(0.75f).SetEase(Ease.Linear).OnUpdate(delegate
        {
            timeOverEarnedGemText.text = ((int)tempGem).ToString();
        });

        
        // Reuses the chick preview from Start, moving it under the time-over counter with the same
        // scale, position and sorting.
        unitObject.transform.SetParent(timeOverChicksCounterParentUI.transform);
        unitObject.transform.localScale = Vector2.one * 49f;
        unitObject.transform.localPosition = new Vector2(-160f, 106f);
        unitObject.transform.GetComponent<SortingGroup>().sortingOrder = 2001;
    }

    /// <summary>
    /// Each threshold is the count that earns that star. With levelStars {5, 10, 15} and 12 chicks,
    /// 12 is not below 5 or 10 but is below 15, so 2 stars.
    /// </summary>
    public void StarCount()
    {
        numberOfUnitObjectsInBowl = BowlController.instance.GetNumberOfUnitObjectsInBowl();

        if (numberOfUnitObjectsInBowl < levelStars[0])
        {
            GameController.instance.totalStarEarned = 0;
        }
        else if (numberOfUnitObjectsInBowl < levelStars[1])
        {
            GameController.instance.totalStarEarned = 1;
        }
        else if (numberOfUnitObjectsInBowl < levelStars[2])
        {
            GameController.instance.totalStarEarned = 2;
        }
        else
        {
            GameController.instance.totalStarEarned = 3;
        }

        DisplayInGameStars();
    }

    private void DisplayInGameStars()
    {
        // Stars already earned grow in with an overshoot, and their labels turn blue.
        for (int i = 0; i < GameController.instance.totalStarEarned; i++)
        {
            starsInGame[i].transform.DOKill();
            starsInGame[i].transform.DOScale(Vector2.one, 0.25f).SetEase(Ease.OutBack);
            starCountText[i].color = starBlue;
        }

        // The remaining slots shrink to zero and their labels revert to white, so a falling count
        // removes stars.
        for (int i = GameController.instance.totalStarEarned; i < 3; i++)
        {
            starsInGame[i].transform.DOKill();
            starsInGame[i].transform.DOScale(Vector2.zero, 0.1f);
            starCountText[i].color = Color.white;
        }
    }

    private void DisplayEarnedStars()
    {
        // With 2 stars on a first call, star 0 appears at 1.0 s and its label at 1.5 s, star 1 at
        // 1.5 s and its label at 2.0 s, then the empty slot's label at 2.5 s.
        for (int i = 0; i < GameController.instance.totalStarEarned; i++)
        {
            earnedStars[i].transform.DOScale(Vector2.one, 0.5f).SetEase(Ease.OutBack).SetDelay(1f + starDelays);

            gameOverStarCountText[i].transform.DOScale(Vector2.one, 0.25f).SetEase(Ease.OutBack).SetDelay(1.5f + starDelays);
            gameOverStarCountText[i].color = starBlue; 
            starDelays += 0.5f;
        }

        // Unearned slots show only their threshold label; their star image is not scaled up.
        for (int i = GameController.instance.totalStarEarned; i < 3; i++)
        {
            gameOverStarCountText[i].transform.DOScale(Vector2.one, 0.25f).SetEase(Ease.OutBack).SetDelay(1.5f + starDelays);

            starDelays += 0.5f;
        }
    }

    public void ShowRequiredChicksForStar()
    {
        // Pulls the thresholds from the level generator on this object, which StarCount needs
        // before its first call.
        levelStars = GetComponent<LevelGenerator>().levelStars;

        for (int i = 0; i < 3; i++)
        {
            starCountText[i].text = levelStars[i].ToString();
            gameOverStarCountText[i].text = levelStars[i].ToString();
        }

    }

    public void DisplayRemainingTime(string time)
    {
        timeText.text = time;
    }

    public void ShakeTimer()
    {
        // Shake fades out over 1.5 s, ending the timer back at its start rotation.
        wrapperTimeInGame.transform.DOShakeRotation(1.5f, 40f, 20, 45f, true);
    }
}
