/*
 * Moves the camera vertically against the canvas's movement, clamped between the min and max
 * markers. Follow mode freezes the camera's height, and each frame pins the depth at -100.
 */
using UnityEngine;

public class CameraMovementController : MonoBehaviour
{
    public Transform canvasObject;

    public Transform max;
    public Transform min;
    private Vector3 cachedPos;
    private Vector3 cachedPosLeftCloud;
    private Vector3 cachedPosRightCloud;
    private Vector3 lastCanvasPos;

    public bool followingPlayer;


    void Start()
    {
        lastCanvasPos = canvasObject.transform.position;
    }

    void Update()
    {
        if (!followingPlayer)
        {
            Vector3 delta = canvasObject.transform.position - lastCanvasPos;

            // The camera moves two thirds as far as the canvas in the opposite direction: a canvas
            // rise of 3 lowers the camera by 2.
            delta /= 1.5f;

            cachedPos.x = Camera.main.transform.position.x;
            cachedPos.y = Mathf.Clamp(Camera.main.transform.position.y - delta.y, min.transform.position.y, max.transform.position.y);
            cachedPos.z = -100;

            Camera.main.transform.position = cachedPos;

            lastCanvasPos = canvasObject.transform.position;
        }
        else
        {
            // cachedPos.y keeps its last computed value, so the height stays fixed while
            // following.
            cachedPos.x = Camera.main.transform.position.x;
            cachedPos.z = -100;

            Camera.main.transform.position = cachedPos;
        }
    }

    public void FollowCharacter(bool status)
    {
        // Re-baselining stops canvas movement during following from causing a jump when dragging
        // resumes.
        if (!status)
            lastCanvasPos = canvasObject.transform.position;

        followingPlayer = status;
    }
}
