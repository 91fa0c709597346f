/*
 * Sets orthographic size so the view is 45 world units wide.
 */
using UnityEngine;

public class CameraSizeCalculater : MonoBehaviour
{

    void Awake()
    {
        GetComponent<Camera>().orthographicSize = 45f * Screen.height / (2f * Screen.width);
    }
}
