/*
 * Serializable pair of a sprite renderer and the sprite to give it, so the pair can be edited in
 * the inspector.
 */
using UnityEngine;

[System.Serializable]
public class SpriteToSwap {
	public SpriteRenderer spriteToChange;
	public Sprite newSprite;
}
