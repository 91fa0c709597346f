/*
 * Inspector data for a chick: type, cost and gift flags.
 */
using UnityEngine;

public class CharacterProperties : MonoBehaviour
{
    public ChickTypes chickTypes;
    public int cost;
    public bool facebookShareGift;
    public bool dailyBonusGift;
}
