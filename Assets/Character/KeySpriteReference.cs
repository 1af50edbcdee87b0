/*
 * Serializable pair linking a string key to a Sprite, editable in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class KeySpriteReference
{
    public string keySprite;
    public Sprite sprite;
}
