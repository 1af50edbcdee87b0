using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The sprites a carried object can show, by key: the key is saved, the sprite found again on load.
/// </summary>
public class SpriteReferenceList : MonoBehaviour
{
    public List<KeySpriteReference> references = new List<KeySpriteReference>();

    /// <summary>
    /// Returns null when the object has no SpriteReferenceList or no entry has the key. With
    /// duplicate keys the first entry wins.
    /// </summary>
    public static Sprite GetSpriteFromReferenceList(GameObject go, string key)
    {
        SpriteReferenceList list = go.GetComponent<SpriteReferenceList>();
        if (list == null)
        {
            return null;
        }

        KeySpriteReference reference = list.references.Find(r => r.keySprite == key);
        return reference != null ? reference.sprite : null;
    }

    /// <summary>
    /// Reverse lookup used for saving. An empty string means there is no list or no matching
    /// sprite, and the first match wins.
    /// </summary>
    public static string GetKeyFromReferenceList(GameObject go, Sprite sprite)
    {
        SpriteReferenceList list = go.GetComponent<SpriteReferenceList>();
        if (list == null)
        {
            return string.Empty;
        }

        KeySpriteReference reference = list.references.Find(r => r.sprite == sprite);
        return reference != null ? reference.keySprite : string.Empty;
    }
}
