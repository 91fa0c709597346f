/*
 * Animates a collectable gem idling in the level, then flies it into the HUD gem icon when the
 * bowl touches it. On collection it bumps GameController's gem total, detaches from the level
 * under the UI wrapper and follows a curved path to the icon. The label updates when the path
 * ends, and the gem later shrinks to zero and destroys itself.
 */
using UnityEngine;
using DG.Tweening;

public class Gem : MonoBehaviour
{
    public GameObject starBurst;
    public Transform gemUI;
    public UnityEngine.Transform gemsTargetUIParent;


    private void Start()
    {
        gemsTargetUIParent = GameObject.Find("Wrapper_Gem").transform; // Animation'ın gideceği game objectimiz

        // The child at index 1 of the wrapper is the target icon that the gem flies to and
        // punches.
        gemUI = gemsTargetUIParent.transform.GetChild(1);

        RotateLight();

        WaveGem();
    }

    void RotateLight()
    {
        starBurst.transform.DORotate(new Vector3(0f, 0f, 360f), 10f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetRelative().SetLoops(-1);
        // Relative yoyo scaling pulses the burst between its size and half a unit smaller each
        // second.
        starBurst.transform.DOScale((Vector2.one) * -0.5f, 1f).SetEase(Ease.Linear).SetRelative().SetLoops(-1, LoopType.Yoyo);
    }

    void WaveGem()
    {
        var posY = transform.position.y;
        gameObject.transform.DOMoveY(posY + 0.1f, 1f).SetLoops(-1,LoopType.Yoyo);
    }


    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Bowl"))
        {
            CollectGem();
        }
    }

    void CollectGem()
    {
        GameController.instance.earnedGem++;

        // Turning off the collider stops a second bowl contact from counting the same gem twice.
        transform.GetComponent<CircleCollider2D>().enabled = false;
        transform.SetParent(gemsTargetUIParent);


        // Idle bob, burst spin and any icon punch from an earlier gem are stopped before the new
        // tweens start.
        transform.DOKill();
        starBurst.transform.DOKill();
        gemUI.DOKill();

        // Resets the icon's scale so repeated punches don't keep it enlarged.
        gemUI.localScale = Vector2.one * 0.19f;

        starBurst.transform.DOScale(Vector2.zero, 0.25f);
        ParticleTail();

        // The gem's own shrink ends at 1.25 s and then destroys it, so another gem's kill of the
        // icon's tweens can't keep it alive.
        transform.DOScale(Vector2.one * 0.75f, 0.25f).SetEase(Ease.Linear).SetRelative().OnComplete(
                        delegate { transform.DOScale(Vector2.zero, 1f).OnComplete(delegate { DestroyImmediate(gameObject); }); });


        var startPoint = transform.localPosition;

        // The curve bends sideways through a midpoint. For a gem whose world x is at most 0, a
        // start of (-400, 0) and an icon at (300, 800) give a midpoint of (-50, 400), moved to
        // (200, 400).
        var midPoint = (transform.localPosition + new Vector3(gemUI.localPosition.x, gemUI.localPosition.y, 0f)) / 2;

        if (transform.position.x <= 0)
            midPoint = new Vector3(midPoint.x + 250f, midPoint.y, midPoint.z); //Mid point yolu belirliyor
        else
            midPoint = new Vector3(midPoint.x - 250f, midPoint.y, midPoint.z);

        var endPoint = new Vector3(gemUI.localPosition.x, gemUI.localPosition.y, 0f);
        var path = new Vector3[] { startPoint, midPoint, endPoint };

        //Go'yu destroy ediyoruz.
        transform.DOLocalPath(path, 1f, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.OutCubic).OnComplete(
                    delegate { SetGemCount(); });
        // Starts at 0.75 s and lasts 0.5 s, ending at 1.25 s as the gem's own shrink destroys it,
        // after the 1 s path has already updated the counter.
        gemUI.DOPunchScale(gemUI.localScale * 0.1f, 0.5f, 10, 1f).SetDelay(0.75f);
    }

    void ParticleTail()
    {
        // The trail emits in world space, so its particles stay behind as the gem moves instead of
        // travelling with it.
        ParticleSystem particles = transform.GetChild(1).GetComponent<ParticleSystem>();
        var main = particles.main;
        main.simulationSpace = ParticleSystemSimulationSpace.World;
        main.maxParticles = 100;
        main.simulationSpeed = 4f;
    }

    
    void SetGemCount()
    {
        GameSceneUIManager.instance.UpdateGemCountText(GameController.instance.earnedGem);
    }

}
