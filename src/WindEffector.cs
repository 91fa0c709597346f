/*
 * Eases an AreaEffector2D's force toward finalSpeed while active and toward zero while inactive,
 * and tells the Propeller to match. Start sizes the collider and hides the effector's sprite. It
 * then activates once after 1 s if not manual with period 0, or toggles every period seconds from
 * 2.5 s onward when period is positive.
 */
using DG.Tweening;
using UnityEngine;

public class WindEffector : MonoBehaviour
{
    public Propeller propeller;

    public bool isManuel; //  Aktiflik Durumu Onceden Belirlenmis mi?
    public bool isActive; // Aktif - Kapali
    public float finalSpeed;
    public float period; // Sifirsa Degismicek, Degerdeyse O durumda degisiyor!
    private float currentSpeed;
    public AreaEffector2D effector;
    // Start is called before the first frame update
    void Start()
    {
        ReScaleCollider();
        effector.GetComponent<SpriteRenderer>().enabled = false;
        if (!isManuel && period == 0)
        {
            Invoke("Activation", 1);
        }
        if (period > 0)
        {
            InvokeRepeating("SetState", 2.5f, period);
        }
        // ReScaleCollider reads only the sign of finalSpeed, so scaling it afterwards leaves the
        // offset unchanged.
        finalSpeed = finalSpeed * 33.6f;
      
    }

    public void SetState()
    {
        isActive = !isActive;
        propeller.SetWindFadeAnimations(isActive);
    }

    public void Activation()
    {
        isActive = true;
        propeller.SetWindFadeAnimations(true);
    }

    private void FixedUpdate()
    {
        if (isActive)
        {
            // Closes about deltaTime of the remaining gap each step, roughly 2% at 50 Hz, so the
            // speed approaches the target without reaching it exactly.
            currentSpeed = Mathf.Lerp(currentSpeed, finalSpeed, Time.deltaTime);
        }
        else
        {
            currentSpeed = Mathf.Lerp(currentSpeed, 0, Time.deltaTime);
        }
        SetEffector();
    }

    private void SetEffector()
    {
        effector.forceMagnitude = currentSpeed;
    }

    private void ReScaleCollider()
    {
        // The sign of finalSpeed picks which side the collider shifts 0.175 toward.
        float diff = finalSpeed < 0 ? 0.175f : -0.175f;
        effector.transform.GetComponent<BoxCollider2D>().offset = new Vector2(diff, 0f);
        effector.transform.GetComponent<BoxCollider2D>().size = new Vector2(0.65f, 1f);
    }


}
