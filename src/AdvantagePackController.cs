/*
 * Tracks a time-limited advantage pack whose expiry is stored through PlayerPrefsController, and
 * shows a countdown in local timer objects and in the Purchaser's UI. On Start and on resume, the
 * stored expiry is compared with the local clock to set packageTimer and isPackActive. Update then
 * counts down each frame and switches the pack off when time runs out. ActivateAdvantagePack(true)
 * only writes the expiry and status, so the countdown begins only when CheckAdvantagePack or a
 * resume next reads them.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class AdvantagePackController : MonoBehaviour
{
    public bool isPackActive;
    public bool startTimer;
    public bool openDailyBonusPanelOnClose;
    [Space(10)]
    public GameObject[] timerWrappers;
    public Text[] timerTexts;

    private float packageTimer;
    private int cachedSeconds;

    public Text advantagePackCanvasCostText;
    public Button advantagePackPanelBuyButton;

    /// <summary>
    /// Set in Awake to the most recently awakened instance, so other scripts can reach this
    /// controller.
    /// </summary>
    public static AdvantagePackController instance;

    public void Awake()
    {
        instance = this;
    }

    void Start()
    {
        CheckAdvantagePack();
    }

    public void CheckAdvantagePack()
    {
        if(PlayerPrefsController.IsAdvantagePackActive())
        {
            string expireDate = PlayerPrefsController.GetAdvantageExpireDate();

            DateTime currentDate = DateTime.Now;
            // The string was written with DateTime.ToString in ActivateAdvantagePack, and both
            // that call and Convert.ToDateTime use the current culture's format.
            DateTime expDateParsed = Convert.ToDateTime(expireDate);

            TimeSpan diff = expDateParsed.Subtract(currentDate);
            // Remaining time in seconds, which is negative once the expiry has passed.
            float timeToEnd = (float)diff.TotalSeconds;
           
            if(timeToEnd > 0)
            {
                EnableTimerWrappers(true);
                if (Purchaser.instance) Purchaser.instance.EnableTimeWrapper(true);
                packageTimer = timeToEnd;
                isPackActive = true;
            }

            else
            {
                EnableTimerWrappers(false);
                ActivateAdvantagePack(false);
                if (Purchaser.instance) Purchaser.instance.EnableTimeWrapper(false);
            }
        }
    }

    public void ActivateAdvantagePack(bool isActive)
    {
        if(isActive)
        {
            // The expiry is two days after the current local time.
            PlayerPrefsController.SetAdvantageExpireDate(DateTime.Now.AddDays(2).ToString());
            PlayerPrefsController.SetAdvantagePackStatus(1);
        }

        else
        {
            PlayerPrefsController.SetAdvantagePackStatus(0);
            EnableTimerWrappers(false);
            if (Purchaser.instance) Purchaser.instance.EnableTimeWrapper(false);

            Purchaser.instance.advantagePackWrapper.SetActive(false);
            Purchaser.instance.advantagePackSplitter.SetActive(false);
        }
    }

    void Update()
    {
        if(isPackActive)
        {
            if(packageTimer > 0)
            {
                packageTimer -= Time.deltaTime;

                // The cast applies before the multiplication, so this is whole seconds times 100
                // and msec below is always zero. Example: 3725.4 s gives 372500, minutes 62,
                // seconds 5 and hours 1, shown as 01:02:05.
                int msecVal = (int)packageTimer*100;

                int minutes = msecVal / 6000;
                int seconds = (msecVal % 6000) / 100;

                int msec = (msecVal % 100);

                int hours = minutes / 60;

                // Texts are rewritten only when the seconds value changes, about once per second
                // instead of every frame.
                if(cachedSeconds != seconds)
                    UpdateTimerTexts($"{hours.ToString().PadLeft(2, '0')}:{(minutes % 60).ToString().PadLeft(2, '0')}:{seconds.ToString().PadLeft(2, '0')}");

                cachedSeconds = seconds;
            }

            else
            {
                // Clearing isPackActive first keeps this branch from running again on later
                // frames.
                isPackActive = false;
                ActivateAdvantagePack(false);
            }
        }
    }
    
    public void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            
        }
        
        else
        {
            // On resume the remaining time is recomputed from the stored expiry, so the countdown
            // matches the wall clock after time spent paused.
            if(PlayerPrefsController.IsAdvantagePackActive())
            {
                string expireDate = PlayerPrefsController.GetAdvantageExpireDate();
        
                DateTime currentDate = DateTime.Now;
                DateTime expDateParsed = Convert.ToDateTime(expireDate);
        
                TimeSpan diff = expDateParsed.Subtract(currentDate);
                float timeToEnd = (float)diff.TotalSeconds;
                       
                if(timeToEnd > 0)
                {
                    EnableTimerWrappers(true);
                    if (Purchaser.instance) Purchaser.instance.EnableTimeWrapper(true);
                    packageTimer = timeToEnd;
                    isPackActive = true;
                }
        
                else
                {
                    // Unlike CheckAdvantagePack, an expired pack here only hides the timers and
                    // leaves the stored status as it is.
                    EnableTimerWrappers(false);
                    if (Purchaser.instance) Purchaser.instance.EnableTimeWrapper(false);
                }
            }
        }
    }
    
    private void UpdateTimerTexts(string timeLeft)
    {
        for (int i = 0; i < timerTexts.Length; i++)
        {
            timerTexts[i].text = timeLeft;
        }
        
        // The same text goes to the Purchaser so its display stays in step.
        if (Purchaser.instance) Purchaser.instance.EnableTextWrapper(timeLeft);
    }
    
    private void EnableTimerWrappers(bool status)
    {
        for (int i = 0; i < timerWrappers.Length; i++)
        {
            timerWrappers[i].SetActive(status);
        }
    }
}
