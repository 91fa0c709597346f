/*
 * Quits the application on the frame the Escape key, which is Android's back button, is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class AndroidExit : MonoBehaviour
{

    void Update()
    {
        // esc
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
