using DG.Tweening;
using UnityEngine;

public class CloudController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Mirrors across x = 0 and back forever. A cloud at x = 0 never moves.
        transform.DOMoveX(-transform.position.x, Random.Range(10f, 12.5f)).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }
}
