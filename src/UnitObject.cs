using DG.Tweening;
using UnityEngine;

public class UnitObject : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Blink();
    }

    private void Blink() // Yanip Sonme
    {
        // Squashes child 0 flat and back, then repeats after 3–6 s.
        transform.GetChild(0).DOScaleY(0, 0.15f).SetLoops(2, LoopType.Yoyo).OnComplete(() => { Blink();}).SetDelay(Random.Range(3f, 6f));
    }
}
