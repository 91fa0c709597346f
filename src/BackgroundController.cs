/*
 * Stretches the background sprite upward from its own position to a target height, then stacks
 * clouds downward from that top and sets each one drifting sideways forever. Call SetSize before
 * CloudGenerator, because SetSize stores bottomPoint and targetPosY, which the cloud loop reads.
 */
using UnityEngine;
using DG.Tweening;

public class BackgroundController : MonoBehaviour
{
    public Transform targetPoint;
    public float targetPosY;
    public float sizeX;
    public Transform allClouds;
    private float bottomPoint;
    private float firstScaleY;
    void Start()
    {
       
    }

    public void SetSize()
    {
        bottomPoint = transform.position.y;
        // targetPosY becomes the height above the bottom. Without targetPoint, the serialized
        // targetPosY is taken as a world y and converted to that height.
        if (targetPoint)
        {
            targetPosY = targetPoint.position.y - bottomPoint;
        }
        else
        {
            targetPosY -= bottomPoint;
        }
        firstScaleY = transform.localScale.y;
        // Bounds are in world units, so the ratio rescales the sprite to the full height. For
        // example, a height of 20 with bounds of 5 multiplies the y scale by 4.
        float ratioY = targetPosY / GetComponent<SpriteRenderer>().bounds.size.y;
        transform.localScale = new Vector2(transform.localScale.x, transform.localScale.y * ratioY);

        CloudGenerator();
    }

    void CloudGenerator()
    {
        
        float currentPosY = targetPosY + bottomPoint;
        // The last child is never placed. Placement stops once the next cloud would start within 8
        // units of the bottom.
        for(int i = 0; i < allClouds.childCount - 1 && currentPosY > bottomPoint + 8f; i++)
        {
            Transform current = allClouds.GetChild(i);
            float stepY = Random.Range(1.5f, 3f);
            float loc = Random.Range(sizeX / 2, sizeX);
            float second = Random.Range(20, 35);
            if(Random.Range(0, 100) > 50)
            {
                loc *= -1;
            }
            current.position = new Vector2(loc, currentPosY - stepY);
            if(loc > 0)
            {
                current.DOMoveX(-sizeX, second).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
            }
            else
            {
                current.DOMoveX(sizeX, second).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
            }
            currentPosY -= stepY;

        }
    }
}
