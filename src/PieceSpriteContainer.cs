/*
 * A serializable, inspector-editable pairing of a piece sprite type with its sprites.
 */
using System;
using UnityEngine;

[Serializable]
public class PieceSpriteContainer {
	
	public PieceSpriteType type;

	public Sprite[] sprites;
	
}
