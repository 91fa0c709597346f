/*
 * Moves the character back and forth between its starting local position and rollPosition, one
 * second each way, forever. It also nudges the first child's rotation at the start of each outward
 * leg. Both legs kill earlier tweens first, so the moves never stack.
 */
using DG.Tweening;
using UnityEngine;

public class MapCharacterAnimationController : MonoBehaviour 
{
	public Transform chr;
	public Transform rollPosition;
	Vector3 startPosition;
	void Start () 
	{
		startPosition = chr.transform.localPosition;	
		StartRoll();
	}

	public void StartRoll()
	{
		chr.DOKill();
		chr.DOLocalMove(rollPosition.localPosition, 1).OnComplete(()=>
		{
			EndRoll();
		});
        // Adds one degree about the z axis over 0.1 seconds, so the tilt builds up a little on
        // every cycle.
        chr.GetChild(0).DOLocalRotate(Vector3.forward, 0.1f, RotateMode.WorldAxisAdd);
	}

	public void EndRoll()
	{
		chr.DOKill();
		chr.DOLocalMove(startPosition, 1).OnComplete(()=>
		{
			StartRoll();
		});
	}
}
