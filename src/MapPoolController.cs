/*
 * Holds the map's scroll content pivot and its ScrollRect, and reads the pivot's world height
 * every frame.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MapPoolController : MonoBehaviour
{
	public Transform contentPivot;
	public ScrollRect scrollRect;

	// Use this for initialization
	void Start()
	{
	}
	private void Update()
	{
		if ((contentPivot.transform.position.y) < 0)
		{
		} 
	}
	public void OnValueChange()
	{
	}
}
