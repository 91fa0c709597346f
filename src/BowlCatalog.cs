/*
 * Drives the bowl selection menu, with progress stored through PlayerPrefsController. On start,
 * each bowl whose saved status is 1 is shown as owned, and the stored selection is pushed into
 * LevelGenerator.bowlType. Each other bowl gets a star progress bar and is unlocked and selected
 * once total stars reach its requirement. Select runs from a bowl's button and moves the selected
 * marker. The open and close methods slide the panel and block or restore raycast input. A pulsing
 * guide hand shows while the tutorial status is 1 and is retired the first time the panel opens.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class BowlCatalog : MonoBehaviour
{
    public GameObject[] objectsInCatalog;
    /// <summary>
    /// Bowl whose selected marker is active; set by UnlockBowlForUI for the stored bowl and by
    /// Select, then read to switch that marker off again.
    /// </summary>
    private GameObject currentSelectedGameObject;

    public GameObject bowlCatalog;

    public Image guideHand;
    private int totalEarnedStarCount;

    private void Start()
    {
        totalEarnedStarCount = PlayerPrefsController.GetTotalEarnedStarCount();

        string selectedBowlName = PlayerPrefsController.GetCurrentlySelectedBowl();
        Debug.Log(selectedBowlName);

        for (int i = 0; i < objectsInCatalog.Length; i++)
        {
            // A saved status of 1 means unlocked; anything else sends the bowl to the progress bar
            // path, which may unlock it.
            if (PlayerPrefsController.GetBowlStatus(objectsInCatalog[i].GetComponent<BowlProperties>().bowlType.ToString()) == 1)
            {
                UnlockBowlForUI(objectsInCatalog[i]);
                if (selectedBowlName.Equals(objectsInCatalog[i].GetComponent<BowlProperties>().bowlType.ToString()))
                {
                    // UnlockBowlForUI has just stored this matching bowl in
                    // currentSelectedGameObject, so its type becomes the level's bowl.
                    LevelGenerator.bowlType= currentSelectedGameObject.GetComponent<BowlProperties>().bowlType;
                }

            }
            else
                UnlockBarStatus(objectsInCatalog[i]);
        }

        // Display guide hand
        if (PlayerPrefsController.GetBowlTutorialStatus() == 1)
        {
            DisplayGuideHand();
        }
    }
    public void UnlockBarStatus(GameObject bowl)
    {
        bowl.transform.GetChild(1).gameObject.SetActive(true);
        // Progress 
        float progressRatio = (float)totalEarnedStarCount / bowl.GetComponent<BowlProperties>().requiredStars;
        bowl.transform.GetChild(1).GetChild(0).GetComponent<Image>().fillAmount = progressRatio;
        // Earned/Required Star Count Text
        bowl.transform.GetChild(1).GetChild(1).GetComponent<Text>().text = totalEarnedStarCount + "/" + bowl.GetComponent<BowlProperties>().requiredStars;

        // On reaching the requirement, the previous selection's marker is reset, the bowl is saved
        // as unlocked and selected, the level uses it, and the tutorial hand is queued.
        if (bowl.GetComponent<BowlProperties>().requiredStars <= totalEarnedStarCount)
        {
            currentSelectedGameObject.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
            currentSelectedGameObject.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
            PlayerPrefsController.SetBowlStatus(bowl.GetComponent<BowlProperties>().bowlType.ToString(), 1);
            PlayerPrefsController.SetCurrentlySelectedBowl(bowl.GetComponent<BowlProperties>().bowlType.ToString());
            LevelGenerator.bowlType = bowl.GetComponent<BowlProperties>().bowlType;

            PlayerPrefsController.SetBowlTutorialStatus(1);
            UnlockBowlForUI(bowl);

            // Progress is pushed to Firebase only while the saved login status is 1.
            if (PlayerPrefsController.GetPlayerLogInStatus() == 1)
            {
                FirebaseManager.instance.PushUserDataOnFirebase();
            }
        }
    }

    /// <summary>
    /// Child 0 holds the bowl's markers, with index 0 for not selected, 1 for selected and 2 for
    /// the "New" box, while child 1 is the progress bar.
    /// </summary>
    public void UnlockBowlForUI(GameObject bowl)
    {
        bowl.transform.GetChild(1).gameObject.SetActive(false); // Set bar pass
        bowl.transform.GetChild(0).GetChild(2).gameObject.SetActive(false); // Set New box pass

        string activeBowlName = PlayerPrefsController.GetCurrentlySelectedBowl();
        if ((bowl.GetComponent<BowlProperties>().bowlType.ToString() == activeBowlName))
        {
            bowl.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
            currentSelectedGameObject = bowl;
            Debug.Log(currentSelectedGameObject);
        }
        else
            bowl.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
    }

    public void Select()
    {
        currentSelectedGameObject.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
        currentSelectedGameObject.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);

        if (EventSystem.current.currentSelectedGameObject)
        {
            // The clicked button sits two levels below the bowl object that carries
            // BowlProperties.
            currentSelectedGameObject = EventSystem.current.currentSelectedGameObject.transform.parent.transform.parent.gameObject;

            string currentSelectedBowl = currentSelectedGameObject.GetComponent<BowlProperties>().bowlType.ToString();
            PlayerPrefsController.SetCurrentlySelectedBowl(currentSelectedBowl);
            LevelGenerator.bowlType = currentSelectedGameObject.GetComponent<BowlProperties>().bowlType;
            Debug.Log(PlayerPrefsController.GetCurrentlySelectedBowl());

            currentSelectedGameObject.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
            currentSelectedGameObject.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
        }
    }

    public void EnableBowlCatalog()
    {
        // Slides the panel to its final position in 0.4 s with an overshoot, and blocks raycast
        // input while the panel is open.
        bowlCatalog.transform.DOLocalMove(bowlCatalog.GetComponent<UIElementsAnimationPositions>().finalPosition.transform.localPosition, 0.4f)
            .SetEase(Ease.OutBack);
        RayCastController.disableInput = true;

        if (PlayerPrefsController.GetBowlTutorialStatus() == 1)
        {
            // The first opening retires the tutorial so the hand never returns.
            HideGuideHand();
        }
    }

    public void DisableBowlCatalog()
    {
        bowlCatalog.transform.DOLocalMove(bowlCatalog.GetComponent<UIElementsAnimationPositions>().startPosition.transform.localPosition, 0.4f)
            .SetEase(Ease.OutBack);
        // Reverses EnableBowlCatalog and allows raycast input again.
        RayCastController.disableInput = false;
    }

    #region Private Voids

    // Tutorail
    private void DisplayGuideHand()
    {
        guideHand.transform.localScale = Vector2.one * 0.75f;
        // Loops forever between 0.75 and 0.65 scale, one second each way.
        guideHand.transform.DOScale(Vector2.one * 0.65f, 1.0f).SetLoops(-1, LoopType.Yoyo);
    }

    private void HideGuideHand()
    {
        // The looping tween is killed first, or it would keep overwriting the zero scale.
        guideHand.transform.DOKill();
        guideHand.transform.localScale = Vector2.zero;

        PlayerPrefsController.SetBowlTutorialStatus(2); // 2 = Disable
    }

    #endregion
}
