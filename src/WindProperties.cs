/*
 * Holds the four wind settings that Test copies over from WindEffector.
 */
using UnityEngine;

public class WindProperties : MonoBehaviour
{
    public bool isManuel;
    public bool isActive;
    public float finalSpeed;
    public float period;
}
