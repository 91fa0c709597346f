/*
 * Converts level prefabs in the editor. For each prefab, it sorts the children under child 1 /
 * child 0 into new Walls, Winds and Pins holders and replaces each WindEffector with a
 * WindProperties holding the same values. It also strips physics and sprites from the pieces under
 * child 4 and names each piece by its sprite's number. Update runs Change once and the temp flag
 * blocks any repeat.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[ExecuteInEditMode]
public class Test: MonoBehaviour
{

    public List<GameObject> levelPrefabs;
    public GameObject defGameObject;
    // Serialized, so a recompile or entering play mode keeps it and the conversion runs only once.
    [SerializeField]
    private bool temp;
    private void Change()
    {
        for(int i = 0; i < levelPrefabs.Count; i++)
        {
            Debug.Log(i);
            // Three copies of defGameObject become the group holders, placed at the prefab root's
            // local origin.
            GameObject walls = Instantiate(defGameObject, levelPrefabs[i].transform);
            walls.name = "Walls";
            GameObject winds = Instantiate(defGameObject, levelPrefabs[i].transform);
            winds.name = "Winds";
            GameObject pins = Instantiate(defGameObject, levelPrefabs[i].transform);
            pins.name = "Pins";
            walls.transform.localPosition = Vector2.zero;
            winds.transform.localPosition = Vector2.zero;
            pins.transform.localPosition = Vector2.zero;
            // The count is taken up front and child 0 is read on every pass. Each branch moves
            // current away or destroys it, so the next sibling drops to index 0. The holders stay
            // under the root until afterwards, so they are never visited.
            for(int count = levelPrefabs[i].transform.GetChild(1).GetChild(0).childCount, j = 0; j < count; j++)
            {
                GameObject current = levelPrefabs[i].transform.GetChild(1).GetChild(0).GetChild(0).gameObject;
                if (current.name.Contains("Pins"))
                {
                    DestroyAllChilds(current.transform);
                    current.name = "Double-SidePin";
                    current.transform.parent = pins.transform;
                }else if (current.name.Contains("Winds"))
                {
                    // Uses the same index-0 pattern: each wind child is moved into winds, so the
                    // next one becomes child 0.
                    for (int windCount = current.transform.childCount, k = 0; k < windCount; k++)
                    {
                        DestroyAllChilds(current.transform.GetChild(0));
                        current.transform.GetChild(0).gameObject.name = "Wind";
                        current.transform.GetChild(0).gameObject.AddComponent<WindProperties>();
                        current.transform.GetChild(0).gameObject.GetComponent<WindProperties>().isManuel = current.transform.GetChild(0).GetComponent<WindEffector>().isManuel;
                        current.transform.GetChild(0).gameObject.GetComponent<WindProperties>().isActive = current.transform.GetChild(0).GetComponent<WindEffector>().isActive;
                        current.transform.GetChild(0).gameObject.GetComponent<WindProperties>().finalSpeed = current.transform.GetChild(0).GetComponent<WindEffector>().finalSpeed;
                        current.transform.GetChild(0).gameObject.GetComponent<WindProperties>().period = current.transform.GetChild(0).GetComponent<WindEffector>().period;
                        // A local x of exactly 0 counts as the left side, and left-side winds get
                        // their x scale negated.
                        if(current.transform.GetChild(0).localPosition.x > 0) // Sağ tarafta ise
                        {
                            current.transform.GetChild(0).localScale = new Vector3(current.transform.GetChild(0).localScale.x, current.transform.GetChild(0).localScale.y, current.transform.GetChild(0).localScale.z);
                        }
                        else // Sol tarafta ise
                        {
                            current.transform.GetChild(0).localScale = new Vector3(-current.transform.GetChild(0).localScale.x, current.transform.GetChild(0).localScale.y, current.transform.GetChild(0).localScale.z);
                        }
                        // The WindEffector is removed only after its four values are copied.
                        DestroyImmediate(current.transform.GetChild(0).GetComponent<WindEffector>());
                        current.transform.GetChild(0).transform.parent = winds.transform;
                    }
                    // The emptied wind group itself is then deleted.
                    DestroyImmediate(current);
                }
                else
                {
                    current.name = "Wall";
                    DestroyImmediate(current.GetComponent<BoxCollider2D>());
                    DestroyImmediate(current.GetComponent<SpriteRenderer>());
                    current.transform.parent = walls.transform;
                }
            }

            // The holders are moved in only after the loop, so they were never counted or
            // processed as children.
            walls.transform.parent = levelPrefabs[i].transform.GetChild(1).GetChild(0);
            winds.transform.parent = levelPrefabs[i].transform.GetChild(1).GetChild(0);
            pins.transform.parent = levelPrefabs[i].transform.GetChild(1).GetChild(0);

            for (int j = 0; j < levelPrefabs[i].transform.GetChild(4).childCount; j++)
            {
                GameObject current = levelPrefabs[i].transform.GetChild(4).GetChild(j).gameObject;
                DestroyImmediate(current.GetComponent<Rigidbody2D>());
                DestroyImmediate(current.GetComponent<Obstacle>());
                // Removes at most one collider, the first found in the order circle, box, polygon.
                if (current.GetComponent<CircleCollider2D>())
                {
                    DestroyImmediate(current.GetComponent<CircleCollider2D>()); // Collider Varligini Kaldir.
                }else if (current.GetComponent<BoxCollider2D>())
                {
                    DestroyImmediate(current.GetComponent<BoxCollider2D>()); // Collider Varligini Kaldir.
                }else if (current.GetComponent<PolygonCollider2D>())
                {
                    DestroyImmediate(current.GetComponent<PolygonCollider2D>()); // Collider Varligini Kaldir.
                }

                string spriteName = current.GetComponent<SpriteRenderer>().sprite.name;
                int underscoreIndex = spriteName.IndexOf("_");
                // Takes the text after the first underscore. For example, sprite "x_12" gives id
                // 12 and the name "piece.12". With no underscore, IndexOf returns -1 and the whole
                // name is parsed. int.Parse throws on anything that isn't an integer.
                string result = spriteName.Substring(underscoreIndex + 1, spriteName.Length - (underscoreIndex + 1));
                current.GetComponent<PieceID>().id = int.Parse(result);
                current.name = "piece." + result;
                DestroyImmediate(current.GetComponent<SpriteRenderer>());
            }

        }
    }

    private void DestroyAllChilds(Transform parent)
    {
        // DestroyImmediate removes the child at once, so repeatedly deleting child 0 a fixed
        // number of times clears them all.
        for(int count = parent.childCount, j = 0; j < count; j++)
        {
            DestroyImmediate(parent.GetChild(0).gameObject);
        }
    }
    /// <summary>
    /// Because of ExecuteInEditMode, this also runs in the editor, where the conversion happens.
    /// </summary>
    private void Update()
    {
        if (!temp)
        {
            temp = true;
            Change();
        }
    }
}
