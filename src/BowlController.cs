/*
 * Spawns the level's chick objects from Resources and keeps a count of those inside the bowl's 2D
 * trigger. Each entry or exit changes the count, then refreshes the count text and the star
 * display. A static instance, set in Awake, gives other scripts this bowl. A static chick type
 * chooses which prefabs PrepareUnitObjects loads.
 */
using UnityEngine;

public class BowlController : MonoBehaviour
{
    private bool active;
    public Transform allUnitObjectsParent;
    public Transform bonusUnitObjectSpawnTransform;

    /// <summary>
    /// Number of chicks PrepareUnitObjects spawns.
    /// </summary>
    public uint count;
    /// <summary>
    /// Count of chick objects now inside the trigger; changed only by the trigger callbacks and the
    /// setter.
    /// </summary>
    public uint numberOfUnitObjectsInBowl;

    private Rigidbody rigidbody;
    private Collider collider;
    private UnitObject cachedUnitObject;

    public static ChickTypes chickType;
    public static BowlController instance;
    public void Awake()
    {
        instance = this;
        rigidbody = GetComponent<Rigidbody>();
        collider = GetComponent<Collider>();
    }

    public void SetActive(bool status)
    {
        active = status;
    }
    /// <summary>
    /// Only objects carrying UnitObject are counted; any other collider is ignored.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<UnitObject>())
        {
            IncreaseNumberOfUnitObjectsInBowl(1);
            GameController.instance.UpdateNumberOfUnitObjectsInBowlText(numberOfUnitObjectsInBowl);
            GameSceneUIManager.instance.StarCount();
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<UnitObject>())
        {
            DecreaseNumberOfUnitObjectsInBowl(1);
            GameController.instance.UpdateNumberOfUnitObjectsInBowlText(numberOfUnitObjectsInBowl);
            GameSceneUIManager.instance.StarCount();
        }
    }

    public void PrepareUnitObjects()
    {
        // Capitalises the enum name for the folder path, so raven becomes "Raven" and loads
        // "AllChicks/Raven/Bird Raven 0".
        string currentChicken = char.ToUpper(chickType.ToString()[0]) + chickType.ToString().Substring(1);

        for (int i = 0; i < count; i++)
        {
            int chickenIndex;
            // Woodpecker and raven have two variants, 0 or 1, and other chicks have three, since
            // the integer Random.Range excludes its maximum.
            if (chickType == ChickTypes.woodpecker || chickType == ChickTypes.raven)
                chickenIndex = Random.Range(0, 2);
            else
                chickenIndex = Random.Range(0, 3);

            GameObject unitObject = Instantiate(Resources.Load("AllChicks/" + currentChicken + "/Bird " + currentChicken + " " + chickenIndex)) as GameObject;
            unitObject.transform.SetParent(allUnitObjectsParent);
            unitObject.transform.localScale = Vector2.one * 0.07f;
            // Drops each chick at a random spot, x between -0.15 and 0.15 and y between 0 and 0.5,
            // above the parent.
            unitObject.transform.localPosition = new Vector2(Random.Range(-0.15f, 0.15f), Random.Range(0.0f, 0.5f));
        }
    }

    //Number of UnitObjects in Bowl Operations
    private void IncreaseNumberOfUnitObjectsInBowl(uint increaseAmount)
    {
        numberOfUnitObjectsInBowl += increaseAmount;
    }
    private void DecreaseNumberOfUnitObjectsInBowl(uint decreaseAmount)
    {
        numberOfUnitObjectsInBowl -= decreaseAmount;
    }

    //Getter & Setter
    public uint GetNumberOfUnitObjectsInBowl()
    {
        return numberOfUnitObjectsInBowl;
    }
    public void SetNumberOfUnitObjectsInBowl(uint number)
    {
        numberOfUnitObjectsInBowl = number;
    }

}
