/*
 * Holds two GameObjects marking a UI element's start and final positions.
 */
using UnityEngine;

public class UIElementsAnimationPositions : MonoBehaviour
{
    public GameObject startPosition;
    public GameObject finalPosition;
}
