/*
 * Asset type, created from the editor menu, that stores one integer array.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LevelLockCapsData", menuName = "", order = 1)]
public class LevelLockCapsData : ScriptableObject
{
    [SerializeField]
    public int[] levelLockCaps;
}
