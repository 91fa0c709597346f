/*
 * Moves the first child's Rigidbody2D back and forth between startPos and stopPos at a constant
 * speed, so one leg takes duration seconds. Start picks the direction from where the child sits
 * relative to stopPos. On every physics step the velocity is reversed once the child passes either
 * end on x, and is then reapplied.
 */
using UnityEngine;

public class Sting : MonoBehaviour
{
    private Rigidbody2D stingRigidbody;
    private Vector2 velocity;

    public float duration;
    public Transform startPos;
    public Transform stopPos;
    bool leftToRight = false;
    // Start is called before the first frame update
    void Start()
    {
        stingRigidbody= transform.GetChild(0).GetComponent<Rigidbody2D>();


        if (stingRigidbody.transform.localPosition.x < stopPos.localPosition.x)
        {
            // With start x at 0, stop x at 4 and a duration of 2, the velocity is (-2, 0);
            // LeftToRight flips it to (2, 0) once the child drops below x 0.
            velocity = -(stopPos.localPosition - startPos.localPosition)/duration;
            leftToRight = true;
        }
        else
            velocity = (stopPos.localPosition - startPos.localPosition) / duration;
    }
    private void FixedUpdate()
    {
        MoveSting();
    }

    void MoveSting()
    {
        if (leftToRight)
            LeftToRight();
        else
            RightToLeft();
    }

    void LeftToRight()
    {
        if (stingRigidbody.transform.localPosition.x < startPos.localPosition.x)
        {
            velocity = velocity * -1f;
        }
        else if(stingRigidbody.transform.localPosition.x > stopPos.localPosition.x)
        {
            velocity= velocity * -1f;
        }
        stingRigidbody.velocity= velocity;
    }
    void RightToLeft()
    {
        if (stingRigidbody.transform.localPosition.x > startPos.localPosition.x)
        {
            velocity = velocity * -1f;
        }
        else if (stingRigidbody.transform.localPosition.x < stopPos.localPosition.x)
        {
            velocity = velocity * -1f;
        }
        stingRigidbody.velocity = velocity;
    }
}
