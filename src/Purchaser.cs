using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop: its first child's first child is the shop panel. There is no billing, so nothing is
/// ever bought here; it only shows the advantage pack's items and time left.
/// </summary>
public class Purchaser : MonoBehaviour
{
    public GameObject advantagePackWrapper;
    public GameObject advantagePackSplitter;
    public GameObject timeWrapper;
    public Text timeText;

    public static Purchaser instance;
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        } else
        {
            Destroy(gameObject);
        }
    }

    public void EnableTimeWrapper(bool status)
    {
        timeWrapper.SetActive(status);
    }

    public void EnableTextWrapper(string timeLeft)
    {
        timeText.text = timeLeft;
    }
}
