/*
 * Runs a tap-to-open gift egg. SetActive(true) pops the egg in, starts its looping shake and
 * particles, and turns off normal gameplay input. Each CountClick counts a tap, and the tenth tap
 * bursts the egg. SelectGift then picks a reward from the gifts list by level and records it
 * through PlayerPrefsController, and DisplayGift spawns a matching prefab under the egg's parent.
 * Gift strings are "kind-value" pairs split on '-', with kinds chickType, bowlType and gem. UseIt,
 * Continue and the gem path's timed AutoContinue all end by calling DisplayGameOverPanel.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using static PlayerPrefsController;
using static LevelGenerator;

public class TappingGiftController : MonoBehaviour
{
    /// <summary>
    /// Each entry is a "kind-value" string, and the one granted sits at index currentLevel / 25.
    /// </summary>
    public List<string> gifts = new List<string>();

    /// <summary>
    /// ChangeSprite indexes this with spriteCount, which reaches 5 on the tenth tap, so at least
    /// six entries are needed.
    /// </summary>
    public Sprite[] sprites;
    /// <summary>
    /// Prefabs are matched by GameObject name against the value part of a chickType or bowlType
    /// gift.
    /// </summary>
    public List<GameObject> giftObjects = new List<GameObject>();

    public Image eggObject;
    public SpriteRenderer inputDisabler;


    private string gift;
    private GameObject instantiatedGift;

    /// <summary>
    /// Both counters start at zero and only grow within this class, and tapCount stops at 10.
    /// </summary>
    private int spriteCount;
    private int tapCount;

    private bool onEditorMode;

    public ParticleSystem eggParticle;
    private Transform giftParent;

    public Transform giftButtons;

    public GameObject gemGift;

    public Text unlockText;

    public bool giftAvailable;

    private void Start()
    {
    }

    public void SetActive(bool status)
    {
        // giftParent is set here, so the false branch below depends on this line running first.
        giftParent = eggObject.transform.parent;

        // This runs for both true and false: it dims the overlay and makes its parent Image catch
        // raycasts.
        inputDisabler.DOFade(0.71f, 0.5f);
        inputDisabler.transform.parent.GetComponent<Image>().raycastTarget = true;

        if (status)
        {
            // The shake starts only after the pop-in finishes, so its relative tweens build on the
            // 0.5 scale.
            eggObject.transform.DOScale(Vector2.one * 0.5f, 0.25f).OnComplete(()=>
            {
                ShakeGift();
            });

            // A flag of 0 means the guide hand was never dismissed, and the first tap sets it to 1
            // through HideGuideHand.
            if (GetTappingGiftTutorialStatus() == 0)
            {
                DisplayGuideHand();
            }

            GetComponent<InputController>().SetActive(false);

        }
        else
        {
            eggObject.transform.DOScale(Vector2.zero, 0.25f);
            GameSceneUIManager.instance.DisplayGameOverPanel();

            // Deactivates every grandchild of the egg's parent, the same objects whose particles
            // ShakeGift plays.
            for (int i = 0; i < giftParent.transform.childCount; i++)
            {
                for (int j = 0; j < giftParent.GetChild(i).transform.childCount; j++)
                {
                    giftParent.GetChild(i).GetChild(j).gameObject.SetActive(false);
                }
            }
        }
    }

    void DisplayGuideHand()
    {
        // Moves the shared guide hand under the egg's grandparent and centres it there.
        InputController.instance.guideHand.transform.SetParent(eggObject.transform.parent.parent);
        InputController.instance.guideHand.transform.localPosition = Vector3.zero;

        // After a one-second delay the hand grows to 0.3, then pulses between 0.3 and 0.35 until
        // HideGuideHand kills its tweens.
        InputController.instance.guideHand.transform.DOScale(0.3f, 0.25f).SetDelay(1).OnComplete(()=>
        {
            InputController.instance.guideHand.transform.DOScale(Vector2.one * 0.35f, 0.5f).SetLoops(-1, LoopType.Yoyo);
        });
    }

    void HideGuideHand()
    {
        
        // Killing the tweens first stops the endless yoyo, so the zero scale set below is not
        // overwritten.
        InputController.instance.guideHand.transform.DOKill();
        InputController.instance.guideHand.transform.localScale = Vector2.zero;

        SetTappingGiftTutorialStatus(1);
    }

    void ShakeGift()
    {
        // Both shakes loop forever, and only the DOKill in CountClick on the tenth tap stops them.
        eggObject.transform.DOShakeRotation(1, 20, 10, 90).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetRelative();
        eggObject.transform.DOShakeScale(1, 0.15f, 5, 90).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetRelative();
        Transform parent = eggObject.transform.parent;
        for (int i = 0; i < parent.transform.childCount; i++)
        {
            for (int j = 0; j < parent.GetChild(i).transform.childCount; j++)
            {
                // Each grandchild must carry a ParticleSystem, or GetComponent returns null and
                // Play throws.
                parent.GetChild(i).GetChild(j).GetComponent<ParticleSystem>().Play();
            }
        }
    }

    void ChangeSprite(int spriteCount)
    {
        eggObject.sprite = sprites[spriteCount];
        eggObject.SetNativeSize();
    }

    public void CountClick()
    {
        // Taps after the tenth are ignored.
        if (tapCount < 10)
        {
            tapCount++;
            if (tapCount == 1)
            {
                HideGuideHand();
            }

            Debug.Log(tapCount);

            // Only even taps advance the egg, so taps 2, 4, 6, 8 and 10 show sprites 1 to 5.
            if (tapCount % 2 == 0)
            {
                spriteCount++;
                ChangeSprite(spriteCount);

                if (tapCount == 10)
                {
                    eggParticle.Play();
                    // Stops the looping shakes, hides the egg's first child and collapses the egg
                    // to zero scale, so the reward can appear in its place.
                    eggObject.transform.DOKill();
                    eggObject.transform.GetChild(0).gameObject.SetActive(false);
                    eggObject.transform.localScale = Vector2.zero;
                    SelectGift();
                }
            }

        }
    }

    void SelectGift()
    {
        // One gift per 25 levels: level 60 gives index 2. Past the end of the list, nothing is
        // granted and the game-over panel follows at once.
        int giftIndex = GameController.currentLevel / 25;

        if (giftIndex < gifts.Count)
        {
            gift = gifts[giftIndex];

            // A chickType or bowlType gift unlocks the named item if it is still locked. If it is
            // already owned, the player gets 25 gems instead, and gift becomes "gem-25" so that
            // DisplayGift shows the gem prefab.
            if (gift.Split('-')[0] == "chickType")
            {
                if (GetCharacterStatus(gift.Split('-')[1]) == 0)
                {
                    SetCharacterStatus(gift.Split('-')[1], 1);
                }
                else
                {
                    gift = "gem-25";
                    SetGemCount((uint)(GetGemCount() + 25));
                }
            }
            else if (gift.Split('-')[0] == "bowlType")
            {
                if (GetBowlStatus(gift.Split('-')[1]) == 0)
                {
                    SetBowlStatus(gift.Split('-')[1], 1);
                }
                else
                {
                    gift = "gem-25";
                    SetGemCount((uint)(GetGemCount() + 25));
                }
            }
            else if (gift.Split('-')[0] == "gem")
            {
                // The amount comes from the second part, so "gem-40" adds 40, and a non-numeric
                // value makes int.Parse throw.
                SetGemCount((uint)(GetGemCount() + int.Parse(gift.Split('-')[1])));
            }

            // The updated data is pushed to Firebase only when the log-in status is 1.
            if(GetPlayerLogInStatus() == 1)
            {
                FirebaseManager.instance.PushUserDataOnFirebase();
            }


            DisplayGift(gift);
        }
        else
        {
            Continue();
        }
    }

    void DisplayGift(string giftName)
    {
        // Chick and bowl gifts search giftObjects by name, while a gem gift spawns on the first
        // pass and breaks. If giftObjects is empty, nothing is shown and AutoContinue never
        // starts.
        for (int i = 0; i < giftObjects.Count; i++)
        {
            if (giftName.Split('-')[0] == "chickType")
            {
                // This fade is started again on every pass until the matching name is found.
                unlockText.DOFade(1, 0.25f);
                if (giftObjects[i].name == giftName.Split('-')[1])
                {
                    instantiatedGift = Instantiate(giftObjects[i]);

                    instantiatedGift.transform.SetParent(eggObject.transform.parent);
                    instantiatedGift.transform.localScale = Vector3.zero;
                    instantiatedGift.transform.localPosition = Vector3.zero;

                    instantiatedGift.transform.DOScale(Vector2.one*0.7f, 0.5f).SetEase(Ease.OutBack);
                    // Chick prefabs hide child 1 here, while bowl prefabs hide child 0 below.
                    instantiatedGift.transform.GetChild(1).gameObject.SetActive(false);

                    // The buttons scale in after the 0.5 s pop-in, and the screen waits for UseIt
                    // or Continue with no timeout.
                    giftButtons.DOScale(Vector2.one, 0.25f).SetDelay(0.5f);
                    break;
                }
            }
            else if (giftName.Split('-')[0] == "bowlType")
            {
                unlockText.DOFade(1, 0.25f);
                if (giftObjects[i].name == giftName.Split('-')[1])
                {
                    instantiatedGift = Instantiate(giftObjects[i]);


                    instantiatedGift.transform.SetParent(eggObject.transform.parent);
                    instantiatedGift.transform.localScale = Vector3.zero;
                    instantiatedGift.transform.localPosition = Vector3.zero;
                    instantiatedGift.transform.DOScale(Vector2.one * 0.7f, 0.5f).SetEase(Ease.OutBack);

                    instantiatedGift.transform.GetChild(0).gameObject.SetActive(false);

                    giftButtons.DOScale(Vector2.one, 0.25f).SetDelay(0.5f);

                    // Receiving a bowl also marks the bowl tutorial as done.
                    if (GetBowlTutorialStatus() == 0)
                    {
                        SetBowlTutorialStatus(1);
                    }

                    break;
                }
            }
            else
            {
                instantiatedGift = Instantiate(gemGift);


                instantiatedGift.transform.SetParent(eggObject.transform.parent);
                instantiatedGift.transform.localScale = Vector3.zero;
                instantiatedGift.transform.localPosition = Vector3.zero;
                instantiatedGift.transform.DOScale(Vector2.one, 0.5f).SetEase(Ease.OutBack);

                // Writes the gem amount into the text under the prefab's second child, then scales
                // that child in after the pop-in.
                instantiatedGift.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = giftName.Split('-')[1];

                instantiatedGift.transform.GetChild(1).DOScale(Vector2.one, 0.25f).SetDelay(0.5f);

                // A gem gift needs no choice, so the flow moves on by itself after 3.5 seconds.
                StartCoroutine(AutoContinue());
                break;
            }

        }
    }

    /// <summary>
    /// Equips the granted item by storing the selection and copying its type from the spawned
    /// prefab. This depends on instantiatedGift from DisplayGift, and a gem gift equips nothing
    /// before the panel shows.
    /// </summary>
    public void UseIt()
    {
        if (gift.Split('-')[0] == "chickType")
        {
            SetCurrentlySelectedCharacter(gift.Split('-')[1]);
            BowlController.chickType = instantiatedGift.GetComponent<CharacterProperties>().chickTypes;
        }
        else if (gift.Split('-')[0] == "bowlType")
        {
            SetCurrentlySelectedBowl(gift.Split('-')[1]);
            bowlType = instantiatedGift.GetComponent<BowlProperties>().bowlType;
        }

        GameSceneUIManager.instance.DisplayGameOverPanel();
    }

    public void Continue()
    {
        GameSceneUIManager.instance.DisplayGameOverPanel();
    }

    IEnumerator AutoContinue()
    {
        yield return new WaitForSeconds(3.5f);
        Continue();
    }
}
