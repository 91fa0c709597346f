/*
 * Animates a propeller blade and its two wind sprites. WindEffector calls SetWindFadeAnimations to
 * start or stop it. While running, Update flips the blade's y scale from periodTimer to fake a
 * spin, and it widens both wind sprites every frame. When stopped, the spin eases to an even
 * periodFinal, so the blade comes to rest at y scale 1.
 */
using DG.Tweening;
using UnityEngine;

public class Propeller : MonoBehaviour
{
    public bool isLeft;
    public SpriteRenderer wind1;
    public SpriteRenderer wind2;
    public float windSpeed;
    public bool isTurning = false;
    public float periodTimer = 0f;
    private float periodFinal;

    private void SetEaseAnimations()
    {
        // Kills the looping transform tweens before restarting them so loops don't stack. It then
        // resets the positions that the relative moves start from.
        DOTween.Kill(wind1.transform, false);
        DOTween.Kill(wind2.transform, false);
        wind1.transform.localPosition = Vector2.zero;
        wind2.transform.localPosition = Vector2.right * 1.8f;

        wind1.DOFade(0.2f, 0.7f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        wind1.transform.DOLocalMoveX(0.5f, 1f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear).SetRelative();

        // The 0.7 s delay equals the fade duration, so the two wind sprites pulse in alternation.
        wind2.DOFade(0.2f, 0.7f).SetDelay(0.7f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        wind2.transform.DOLocalMoveX(-0.5f, 1f).SetDelay(0f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear).SetRelative();
    }

    public void SetWindFadeAnimations(bool isActive)
    {
        DOTween.Kill(wind1.transform, false);
        DOTween.Kill(wind2.transform, false);
        wind1.DOKill();
        wind2.DOKill();
        wind1.transform.localPosition = Vector2.zero;
        wind2.transform.localPosition = Vector2.right*1.8f;
        if (isActive)
        {
            isTurning = true;
            wind1.DOFade(0.5f, 1f).SetDelay(0.25f);
            // Only when the fade-in finishes does control pass to the looping pulse animations.
            wind2.DOFade(0.5f, 1f).SetDelay(0.25f).OnComplete(()=> { SetEaseAnimations(); });
        }
        else
        {
            // Sets the stop target to the next even whole number at least 10 ahead. For example, a
            // timer of 13.7 gives 23, which rounds up to 24, and 1 - 24 % 2 = 1 leaves the blade
            // at full height.
            periodFinal = (int)periodTimer + 10;
            if (periodFinal % 2 == 1)
            {
                periodFinal++;
            }
            isTurning = false;
            wind1.DOFade(0f, 1f).SetDelay(0.25f);
            wind2.DOFade(0f, 1f).SetDelay(0.25f).OnComplete(() => { 
                // Widths are zeroed once the fade-out ends, so growth restarts from nothing.
                wind1.size = new Vector2(0, wind1.size.y);
                wind2.size = new Vector2(0, wind2.size.y);
            });
        }
    }

    private void Update()
    {
        if (isTurning)
        {
            periodTimer += Time.deltaTime*10;
            // The timer climbs 10 per second, so 1 - periodTimer % 2 sweeps from 1 toward -1 every
            // 0.2 s.
            transform.localScale = new Vector3(transform.localScale.x, 1 - periodTimer % 2, transform.localScale.z);
        }
        else
        {
            // Eases toward periodFinal, slowing the spin, and lands on it once within 0.01, since the
            // lerp alone never reaches it and would leave y scale near -1.
            periodTimer = Mathf.Lerp(periodTimer, periodFinal, Time.deltaTime);
            if (periodFinal - periodTimer < 0.01f) periodTimer = periodFinal;
            transform.localScale = new Vector3(transform.localScale.x, 1 - periodTimer % 2, transform.localScale.z);
        }
        if (isLeft)
        {
            // Width grows by windSpeed per second. isLeft picks whether it grows or shrinks.
            wind1.size += Vector2.right* (Time.deltaTime * windSpeed);
            wind2.size += Vector2.right * (Time.deltaTime * windSpeed);
        }
        else
        {
            wind1.size += Vector2.left * (Time.deltaTime * windSpeed);
            wind2.size += Vector2.left * (Time.deltaTime * windSpeed);
        }

    }


}
