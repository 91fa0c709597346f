/*
 * Moves a helper hand to an obstacle below the current bowl at intervals and breaks it, the way a
 * player's tap would. Update counts a timer and calls AutoHitObstacle, which picks a target and
 * tweens the hand to it. When that tween completes, HandAnimation starts a coroutine that sets
 * hitBool, and the next Update calls Hit once to check the hand's position and hide the obstacle.
 * The class relies on InputController, LevelGenerator and GameController components on the same
 * GameObject.
 */
using System.Collections.Generic;
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class AutoHit : MonoBehaviour
{
    public GameObject bowlParent;
    /// <summary>
    /// Seconds until the first automatic hit; Update replaces it after each attempt.
    /// </summary>
    public int hitDuration = 7;
    public GameObject autoHand;
    [HideInInspector]
    public Transform targetTransform;
    
    private GameObject bowl;
    public LayerMask ObstacleMask;
    private Collider2D hitObject;
    private int particleCount;
    private ParticleSystem[] tempHitParticle;
    private ParticleSystem[] hitParticle;
    List<GameObject> belowObjects = new List<GameObject>();
    /// <summary>
    /// White at alpha 140 of 255, the tint the hand fades toward as it returns to idle.
    /// </summary>
    Color fadeWhite = new Color32(255, 255, 255, 140);
    public Transform idlePosition;
    int belowObjectIndex;
    bool hitBool;
    public float timer;
    void Start()
    {
        // These are InputController's own arrays, so automatic hits and player hits draw from the
        // same particle pool.
        tempHitParticle = GetComponent<InputController>().tempHitParticle;
        hitParticle = GetComponent<InputController>().hitParticle;
    }

    void Update()
    {
        timer += Time.deltaTime;
        if(timer >= hitDuration)
        {
            // The int overload excludes the maximum, so the next interval is 3 or 4 seconds.
            hitDuration = Random.Range(3, 5);
            AutoHitObstacle();
            timer = 0;
        }
        // Hit runs only while a target is still set. Hit clears the target on success, and hitBool
        // is cleared either way, so each animation gives one attempt.
        if ( hitBool && targetTransform)
        {
            Hit();
            hitBool = false;
        }
    }
    void Hit()
    {
        // Only the point under the hand at this moment is tested, so the obstacle must still be
        // there when the hit fires.
        hitObject = Physics2D.OverlapPoint(autoHand.transform.position, ObstacleMask);
        if (hitObject != null)
        {
            if (hitObject.gameObject.GetComponent<Obstacle>())
            {
                // Chooses the last of the first five particle systems that is not playing. If all
                // five are busy, the slot keeps its previous system and that one is restarted.
                for (int i = 0; i < 5; i++)
                {
                    if (hitParticle[i].isPlaying == false)
                    {
                        tempHitParticle[particleCount] = hitParticle[i];
                    }
                }
                tempHitParticle[particleCount].transform.position = autoHand.transform.position;
                tempHitParticle[particleCount].Play();
                particleCount += 1;
                // particleCount cycles from 0 to 4, rotating through five slots of
                // tempHitParticle.
                if (particleCount == 5)
                {
                    particleCount = 0;
                }

                targetTransform = null;
                GetComponent<LevelGenerator>().HidePieceObject(hitObject.gameObject);
                GetComponent<InputController>().HideGuideHand();
            }
        }
    }
    void AutoHitObstacle()
    {
        // Stops any tween still moving the hand before a new one starts.
        autoHand.transform.DOKill();
        belowObjects.Clear();
        // There are no automatic hits during the countdown or after the level has finished.
        if (!GetComponent<GameController>().countdownActive && !GetComponent<GameController>().levelFinished)
        {
            if(bowlParent.transform.childCount > 0)
            {
                bowl = bowlParent.transform.GetChild(0).gameObject;
                // Only the first child of bowlParent counts as the bowl, and only obstacles within
                // 3.5 units of it are found.
                Collider2D[] obstacles = Physics2D.OverlapCircleAll(bowl.transform.position, 3.5f, ObstacleMask);
                
                if (obstacles.Length > 0)
                {
                    for (int i = 0; i < obstacles.Length; i++)
                    {
                        if (obstacles[i].transform.position.y < bowl.transform.position.y)
                        {
                            belowObjects.Add(obstacles[i].gameObject);
                        }
                    }

                    // Only the first obstacle below the bowl, in the order the overlap query
                    // returned, is targeted.
                    if (belowObjects.Count > 0)
                    {
                        if (belowObjects[0])
                        {
                            if (belowObjects[0].gameObject.transform.childCount == 0)
                            {
                                targetTransform = belowObjects[0].transform;
                                // The hand moves over half a second while its sprite tint is eased
                                // toward opaque white each frame.
                                autoHand.transform.DOMove(targetTransform.position, 0.5f)
                                    .OnUpdate(() =>
                                        {
                                            autoHand.transform.GetChild(0).GetChild(1)
                                                .GetComponent<Anima2D.SpriteMeshInstance>().color = Color.Lerp(
                                                    autoHand.transform.GetChild(0)
                                                        .GetChild(1).GetComponent<Anima2D.SpriteMeshInstance>().color,
                                                    Color.white, Time.deltaTime * 3f);
                                        }
                                    ).OnComplete(() => { HandAnimation(); });
                            }
                            else
                            {
                                // An obstacle with children is aimed at through its first child's
                                // position instead of its own.
                                targetTransform = belowObjects[0].transform.GetChild(0);
                                autoHand.transform.DOMove(targetTransform.position, 0.5f)
                                    .OnUpdate(() =>
                                        {
                                            autoHand.transform.GetChild(0).GetChild(1)
                                                .GetComponent<Anima2D.SpriteMeshInstance>().color = Color.Lerp(
                                                    autoHand.transform.GetChild(0)
                                                        .GetChild(1).GetComponent<Anima2D.SpriteMeshInstance>().color,
                                                    Color.white, Time.deltaTime * 3f);
                                        }
                                    ).OnComplete(() => { HandAnimation(); });
                            }
                        }
                    }
                }
            }
        }
    }
    void HandAnimation()
    {
        autoHand.GetComponent<Animator>().SetTrigger("hitAnim");
        // After a half-second delay the hand returns to its idle spot, fading toward the
        // translucent tint.
        autoHand.transform.DOLocalMove(idlePosition.localPosition, 0.5f).SetDelay(0.5f)
            .OnUpdate(() =>
            {
                autoHand.transform.GetChild(0).GetChild(1).GetComponent<Anima2D.SpriteMeshInstance>().color = 
                    Color.Lerp(autoHand.transform.GetChild(0).GetChild(1).GetComponent<Anima2D.SpriteMeshInstance>().color, fadeWhite,
                        Time.deltaTime * 3f);
            });
        
        StartCoroutine(SetHitBool());
    }

    IEnumerator SetHitBool()
    {
        // Hit is checked 0.13 s after the trigger, while the hand is still on the target because
        // the return tween waits 0.5 s.
        yield return new WaitForSeconds(0.13f);
        hitBool = true;
    }
}
