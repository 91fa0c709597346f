/*
 * Each frame, moves this object only vertically with SmoothDamp, easing the focus point of the
 * first child under bowlParent toward the screen's vertical centre. Following stops while
 * bottomPivot is at or below stopPositon.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class TargetFollower : MonoBehaviour
{
    public float dampTime = 0.15f;

    private Vector3 velocity = Vector3.zero;

    public float followThreshold;
    public float lerpSpeed;
    private Transform target;
    public Transform stopPositon;

    public Transform bottomPivot;
    private Vector3 cache;

    public Transform bowlParent;
    private float timer;

    private void Start()
    {
        Application.targetFrameRate = 60;
        // The target is looked up once by child name, and if that child is missing, this line
        // throws.
        target = bowlParent.GetChild(0).Find("Camera Focus Point").transform;
    }

    private void Update()
    {
        if (bottomPivot.position.y > stopPositon.position.y)
        {

            if (target)
            {
                Vector3 point = Camera.main.WorldToViewportPoint(target.position);
                // Offset from the world point at the viewport centre, taken at the target's depth,
                // to the target itself.
                Vector3 delta = target.position - Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, point.z));
                Vector3 destination = transform.position + delta;
                // Keeping x and z fixed means only the height follows the target.
                destination.x = transform.position.x;
                destination.z = transform.position.z;
                transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
            }
        }



    }


}
