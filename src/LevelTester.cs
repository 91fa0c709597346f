/*
 * Loads a numbered static level prefab, places it at a given point, and rebuilds its contents from
 * LevelPieceGenerator objects that copy each placeholder's position, rotation and scale. Two
 * seconds after Start it asks GameController to advance the level. SetStaticLevel depends on a
 * fixed child layout inside the prefab.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LevelTester : MonoBehaviour
{

    /// <summary>
    /// Holds the most recently instantiated static level; each SetStaticLevel call replaces it.
    /// </summary>
    private GameObject subLevelPart;

    private void Start()
    {
        // Invoke finds the method by its name string, so renaming NextLevel silently breaks this
        // delayed call.
        Invoke("NextLevel", 2);
    }

    public void NextLevel()
    {
        GameController.instance.NextLevel();
    }

    /// <summary>
    /// Instantiates the static level
    /// </summary>
    private void SetStaticLevel(int currentLevel, Vector3 levelEndTransform)
    {

        subLevelPart = GetLevelStatic(currentLevel);
        subLevelPart.transform.position = levelEndTransform;


        // Child 4 must hold the piece placeholders, each carrying a PieceID whose id selects the
        // generated piece.
        for (int i = 0; i < subLevelPart.transform.GetChild(4).childCount; i++)
        {
            GameObject item = LevelPieceGenerator.instance.GetPiece((uint)subLevelPart.transform.GetChild(4).GetChild(i).GetComponent<PieceID>().id);
            item.transform.position = subLevelPart.transform.GetChild(4).GetChild(i).position;
            item.transform.eulerAngles = subLevelPart.transform.GetChild(4).GetChild(i).eulerAngles;
            item.transform.localScale = subLevelPart.transform.GetChild(4).GetChild(i).localScale;
        }

        // Walls, wind generators and pins sit under child 1, then child 0, at indexes 0, 1 and 2;
        // only transforms are copied.
        for (int i = 0; i < subLevelPart.transform.GetChild(1).GetChild(0).GetChild(0).childCount; i++)
        {
            GameObject sublevelWall = subLevelPart.transform.GetChild(1).GetChild(0).GetChild(0).GetChild(i).gameObject;
            GameObject wall = LevelPieceGenerator.instance.GetWall();
            wall.transform.position = sublevelWall.transform.position;
            wall.transform.eulerAngles = sublevelWall.transform.eulerAngles;
            wall.transform.localScale = sublevelWall.transform.localScale;
        }

        for (int i = 0; i < subLevelPart.transform.GetChild(1).GetChild(0).GetChild(1).childCount; i++)
        {
            GameObject sublevelWind = subLevelPart.transform.GetChild(1).GetChild(0).GetChild(1).GetChild(i).gameObject;
            GameObject wind = LevelPieceGenerator.instance.GetWindGenerator();
            wind.transform.position = sublevelWind.transform.position;
            wind.transform.eulerAngles = sublevelWind.transform.eulerAngles;
            wind.transform.localScale = sublevelWind.transform.localScale;
        }

        for (int i = 0; i < subLevelPart.transform.GetChild(1).GetChild(0).GetChild(2).childCount; i++)
        {
            GameObject sublevelPin = subLevelPart.transform.GetChild(1).GetChild(0).GetChild(2).GetChild(i).gameObject;
            GameObject pin = LevelPieceGenerator.instance.GetPin();
            pin.transform.position = sublevelPin.transform.position;
            pin.transform.eulerAngles = sublevelPin.transform.eulerAngles;
            pin.transform.localScale = sublevelPin.transform.localScale;
        }
    }

    /// <summary>
    /// Returns the static level prefab
    /// </summary>
    public GameObject GetLevelStatic(int staticLevelIndex)
    {
        // A level index of 3 loads "LevelDesignElements/StaticLevels/Level 3"; a missing resource
        // makes Load return null, and Instantiate then throws.
        return Instantiate(Resources.Load("LevelDesignElements/StaticLevels/Level " + staticLevelIndex)) as GameObject;
    }
}
