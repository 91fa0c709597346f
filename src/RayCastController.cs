/*
 * Turns a mouse press and release on the same collider tagged "Level" into a level selection on
 * the LevelMapController of this object. The press stores the hit object in pressedLevel, and the
 * release raycasts again and acts only if it hits that same object. It then blocks input through
 * the static disableInput flag, reads the level number from the grandparent's name and pulses the
 * parent button.
 */
using UnityEngine;
using DG.Tweening;

public class RayCastController : MonoBehaviour
{
    public static bool disableInput = false;

    GameObject currentObject;
    GameObject pressedLevel;
    public void Awake() { disableInput = false; }




    /// <summary>
    /// disableInput is static; a level tap sets it and the next map's Awake clears it.
    /// </summary>
    private void Update()
    {
        if (!disableInput)
            RayCheck();
    }

    Vector2 rayCheckCacheVectorForFinger;
    private void RayCheck()
    {
        //Touch Check real
        if (Input.touchCount == 1)
        {

        }


        if (Input.GetMouseButtonDown(0))
        {
            rayCheckCacheVectorForFinger.x = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
            rayCheckCacheVectorForFinger.y = Camera.main.ScreenToWorldPoint(Input.mousePosition).y;
            // Cleared on every press, so a release over a level counts only when the press also
            // started on it.
            pressedLevel = null;


            // A zero-length ray at the world point works as a point query against 2D colliders.
            RaycastHit2D hit = Physics2D.Raycast(rayCheckCacheVectorForFinger, Vector2.zero, 0f);
            if (hit.collider != null && hit.collider.gameObject.tag.Equals("Level"))
            {
                pressedLevel = hit.collider.gameObject;

            }




        }
        else if (Input.GetMouseButtonUp(0))
        {
            rayCheckCacheVectorForFinger.x = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
            rayCheckCacheVectorForFinger.y = Camera.main.ScreenToWorldPoint(Input.mousePosition).y;


            RaycastHit2D hit = Physics2D.Raycast(rayCheckCacheVectorForFinger, Vector2.zero, 0f);
            if (hit.collider != null)
            {
                if (hit.collider.gameObject.Equals(pressedLevel))
                {
                    disableInput = true;
                    // The grandparent's name must be an integer string, because int.Parse throws
                    // otherwise.
                    string index = hit.collider.gameObject.transform.parent.parent.name;

                    GetComponent<LevelMapController>().GoToLevel(int.Parse(index));

                    GameObject button = hit.collider.gameObject.transform.parent.gameObject;
                    // The button shrinks to 0.85 over 0.3 s, then grows back to 1 over 0.3 s.
                    button.transform.DOScale(0.85f, 0.3f).OnComplete(() =>
                    {
                        button.transform.DOScale(1f, 0.3f);
                    });

                }

            }



        }
    }
}
