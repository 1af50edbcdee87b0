/*
 * Declares inspector fields for exchanging an item with a character, with separate sprite arrays
 * and animations for the give and take directions.
 */
using UnityEngine;

public class GiveTakeItemInteraction : Interaction
{
    public bool PlayerStartsWithItem;
    public Character character;
    public string Item;

    public SpriteRenderer[] GiveSprites;
    public SpriteRenderer[] TakeSprites;

    public Animation GiveAnimation;
    public Animation TakeAnimation;

    public void TakeItemFromPlayer()
    {
        
    }

    public void GiveItemToPlayer()
    {
        
    }
}
