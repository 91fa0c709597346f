/*
 * Runs in edit mode as well as play mode, and fills LevelMapController's lists from the Map
 * hierarchy once per instance. Every Map child except the last adds ten level objects and one
 * island. Every Map child, including the last, adds its child 1 as a part lock.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MapDesignerScript : MonoBehaviour {

    bool firstAct = false;// Use this for initialization
    void Start () {
        if(!firstAct)
        {
            if (GetComponent<LevelMapController>().Map.childCount > 0)
            {
                // Each island needs at least ten children under its child 0.
                for (int i = 0; i < GetComponent<LevelMapController>().Map.childCount - 1; i++)
                {
                    for (int j = 0; j < 10; j++)
                    {
                        GetComponent<LevelMapController>().levels.Add(GetComponent<LevelMapController>().Map.GetChild(i).GetChild(0).GetChild(j).gameObject);
                        // Sets the label at child 0/child 3 to the level object's own name.
                        GetComponent<LevelMapController>().levels[GetComponent<LevelMapController>().levels.Count - 1].transform.GetChild(0).GetChild(3).GetComponent<TMPro.TextMeshPro>().text = GetComponent<LevelMapController>().levels[GetComponent<LevelMapController>().levels.Count - 1].transform.name;
                    }
                    GetComponent<LevelMapController>().islands.Add(GetComponent<LevelMapController>().Map.GetChild(i).gameObject);
                }

                for (int i = 0; i < GetComponent<LevelMapController>().Map.childCount; i++)
                {
                    GetComponent<LevelMapController>().partLocks.Add(GetComponent<LevelMapController>().Map.GetChild(i).GetChild(1).gameObject);
                }
            }
            firstAct = true;
        }

    }

}
