/*
 * Runs in edit mode as well as in play mode, and once per instance adds a child GameObject named
 * "reference_Point" at a fixed local offset chosen by the PieceID id on the same object. Only ids
 * 2, 8, 12, 16, 17, 20, 25 and 29 get a point, and any other id just sets the flag. Setting
 * reference back to false in the inspector makes the next Update add another point.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetSpriteName : MonoBehaviour

{
    /// <summary>
    /// Set before the id checks, so they run once per instance even if a later step throws.
    /// </summary>
    public bool reference = false;
    public GameObject referencePoint;

    void Update()
    {
        if (!reference)
        {
            reference = true;
            Debug.Log(reference);
            if (this.GetComponent<PieceID>().id == 2)
            {
                // Each branch creates an empty object and parents it before setting localPosition,
                // so the offset is measured from this piece; for id 2 the point sits 0.56 units
                // below the piece origin.
                GameObject referencePoint = new GameObject();
                referencePoint.transform.parent = this.gameObject.transform;
                referencePoint.transform.localPosition = new Vector3(0f, -0.56f, 0f);

                referencePoint.transform.name = "reference_Point";
            }


            if (this.GetComponent<PieceID>().id == 8)
            {
                GameObject referencePoint = new GameObject();
                referencePoint.transform.parent = this.gameObject.transform;
                // For id 8 the point is 0.56 right and 0.56 down.
                referencePoint.transform.localPosition = new Vector3(0.56f, -0.56f, 0f);

                referencePoint.transform.name = "reference_Point";
            }
            if (this.GetComponent<PieceID>().id == 12)
            {
                GameObject referencePoint = new GameObject();
                referencePoint.transform.parent = this.gameObject.transform;
                // For id 12 the point is 1.14 left and 0.56 down.
                referencePoint.transform.localPosition = new Vector3(-1.14f, -0.56f, 0f);

                referencePoint.transform.name = "reference_Point";
            }
            if (this.GetComponent<PieceID>().id == 16)
            {
                GameObject referencePoint = new GameObject();
                referencePoint.transform.parent = this.gameObject.transform;
                referencePoint.transform.localPosition = new Vector3(0f, -1.71f, 0f);

                referencePoint.transform.name = "reference_Point";
            }
            if (this.GetComponent<PieceID>().id == 17)
            {
                GameObject referencePoint = new GameObject();
                referencePoint.transform.parent = this.gameObject.transform;
                // For id 17 the point is 1.15 left, with no vertical shift.
                referencePoint.transform.localPosition = new Vector3(-1.15f, 0f, 0f);

                referencePoint.transform.name = "reference_Point";
            }
            if (this.GetComponent<PieceID>().id == 20)
            {
                GameObject referencePoint = new GameObject();
                referencePoint.transform.parent = this.gameObject.transform;
                referencePoint.transform.localPosition = new Vector3(-1.15f, -1.14f, 0f);

                referencePoint.transform.name = "reference_Point";
            }
            if (this.GetComponent<PieceID>().id == 25)
            {
                GameObject referencePoint = new GameObject();
                referencePoint.transform.parent = this.gameObject.transform;
                referencePoint.transform.localPosition = new Vector3(0f, -1.13f, 0f);

                referencePoint.transform.name = "reference_Point";
            }
            if (this.GetComponent<PieceID>().id == 29)
            {
                // The branches are separate ifs, but an id matches only one of them, so each run
                // adds at most one point.
                GameObject referencePoint = new GameObject();
                referencePoint.transform.parent = this.gameObject.transform;
                referencePoint.transform.localPosition = new Vector3(0f, 0.56f, 0f);

                referencePoint.transform.name = "reference_Point";
            }
            
        }
    }



}
