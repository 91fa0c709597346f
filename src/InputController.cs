using DG.Tweening;
using UnityEngine;

/// <summary>
/// Player taps in the Game Scene: a tap on an obstacle removes it with a hit particle.
/// </summary>
public class InputController : MonoBehaviour
{
    public LayerMask obstacleMask;
    public GameObject guideHand;

    // LevelGenerator fills hitParticle with the five particles of the level's theme; AutoHit
    // shares both arrays.
    public ParticleSystem[] hitParticle = new ParticleSystem[5];
    public ParticleSystem[] tempHitParticle = new ParticleSystem[5];

    public bool levelAutoHitActive;

    private bool active = true;

    public static InputController instance;
    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        // The pause overlay blocks taps while it takes raycasts.
        if (active && !GameSceneUIManager.instance.pauseInputDisabler.raycastTarget && Input.GetMouseButtonDown(0))
        {
            Vector2 worldPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Collider2D hitObject = Physics2D.OverlapPoint(worldPoint, obstacleMask);
            if (hitObject != null && hitObject.gameObject.GetComponent<Obstacle>())
            {
                // Plays the first particle that is not already playing.
                for (int i = 0; i < hitParticle.Length; i++)
                {
                    if (!hitParticle[i].isPlaying)
                    {
                        hitParticle[i].transform.position = worldPoint;
                        hitParticle[i].Play();
                        break;
                    }
                }

                GetComponent<LevelGenerator>().HidePieceObject(hitObject.gameObject);
                HideGuideHand();
            }
        }
    }

    public void HideGuideHand()
    {
        // Stops any looping scale first, so it cannot grow the hand again.
        guideHand.transform.DOKill();
        guideHand.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// False stops taps, for example while the gift egg shows.
    /// </summary>
    public void SetActive(bool status)
    {
        active = status;
    }
}
