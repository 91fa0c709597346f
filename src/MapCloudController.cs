/*
 * Every half second, compares the main camera's height with this cloud's. Within 5.5 units, it
 * slides the cloud on x to a child of the camera: index 2 for left clouds, 3 for right. Otherwise
 * it slides the cloud back to its starting x. The status flag makes each tween start only when the
 * state changes, and the camera needs at least four children.
 */
using DG.Tweening;
using UnityEngine;

public class MapCloudController : MonoBehaviour
{
    float startPositionXCor;
    public bool status;
    public bool leftSideCloud;
    // Use this for initialization
    void Start()
    {
        startPositionXCor = transform.position.x;
        StartInvoke();
    }

    public void ActivateCloud()
    {
        gameObject.transform.DOKill();
        status = true;
        if (leftSideCloud == true)
        {
            // Uses the marker's world x at the moment of activation, so later camera movement does
            // not change the target.
            gameObject.transform.DOMoveX(Camera.main.transform.GetChild(2).position.x, 2.5f);
        }
        else
        {
            gameObject.transform.DOMoveX(Camera.main.transform.GetChild(3).position.x, 2.5f);
        }
    }

    public void DeactivateCloud()
    {
        status = false;
        gameObject.transform.DOKill();
        gameObject.transform.DOMoveX(startPositionXCor, 2.5f);
    }

    public void StartInvoke()
    {
        InvokeRepeating("CheckCameraPosition", 0f, 0.5f);
    }

    void CheckCameraPosition()
    {
        float deltaPos = Mathf.Abs(Camera.main.transform.position.y - transform.position.y);

        // For example, a camera at y = 10 and a cloud at y = 6 gives 4, which is under 5.5, so the
        // cloud moves in.
        if (deltaPos < 5.5f)
        {
            if (status == false)
            {
                ActivateCloud();
            }
        }
        else
        {
            if (status == true)
            {
                DeactivateCloud();
            }
        }

    }

    /// <summary>
    /// Hides MonoBehaviour's parameterless CancelInvoke and cancels only the camera check loop.
    /// </summary>
    public void CancelInvoke()
    {
        CancelInvoke("CheckCameraPosition");
    }
}
