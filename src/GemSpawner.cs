/*
 * Places gems on random spawn points under the "Eggs" child of the first static level, and removes
 * each used point so it can't be picked again.
 */
using UnityEngine;

public class GemSpawner : MonoBehaviour
{
    public GameObject gemPrefab;
    // GemContainerParent
    public GameObject staticLevelsParent;

    public GameObject instantiatedGemsParent;
    private GameObject gemsParent;

    private GameObject[] gems = new GameObject[5];

    public void SpawnGem(int gemCount = 5)
    {
        gemsParent = staticLevelsParent.transform.GetChild(0).Find("Eggs").gameObject;
        
        for (int i = 0; i < gemCount; i++)
        {
            // The range shrinks each pass because the chosen point is destroyed at once, not at
            // the end of the frame.
            int randomGemPoint = Random.Range(0, gemsParent.transform.childCount);
            GameObject gem = Instantiate(gemPrefab);
            gem.transform.SetParent(instantiatedGemsParent.transform);
            gem.transform.position = gemsParent.transform.GetChild(randomGemPoint).transform.position;
            // DestroyImmediate drops the child count in time for the next Random.Range call.
            DestroyImmediate(gemsParent.transform.GetChild(randomGemPoint).gameObject);
        }
    }

}
