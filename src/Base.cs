/*
 * Marks a level goal. The trigger sprite pulses toward half opacity until an object with a
 * BowlController enters, which stops the pulse, makes the sprite fully opaque and reports the
 * level as completed to GameController.
 */
using DG.Tweening;
using UnityEngine;

public class Base : MonoBehaviour {
    public Transform baseTrigger;
    

    void Start () {
        
        baseTrigger.GetComponent<SpriteRenderer>().DOFade(.5f, 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<BowlController>())
        {
            baseTrigger.GetComponent<SpriteRenderer>().DOKill();
            baseTrigger.GetComponent<SpriteRenderer>().DOFade(1f, 0);
            GameController.instance.LevelCompleted();
        }
    }

}
