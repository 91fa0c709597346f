/*
 * Inspector data: a bowl type and the stars needed to unlock it.
 */
using UnityEngine;

public class BowlProperties : MonoBehaviour
{
    public BowlTypes bowlType;
    public int requiredStars;
}
