/*
 * Swaps sprites on scene renderers when the story reaches this event, then ends immediately.
 * Fast-forward replays the same swap, so skipped scenes end in the same visual state.
 */
using UnityEngine;

public class ChangeSpriteStoryEvent : StoryEvent
{

    //acting on SpriteToChange class so we can eventually have multiple sprites changed by a single Event
    public SpriteToChange[] Sprites;

    public override string description
    {

        get
        {
            return Sprites.Length.ToString();
        }

    }

    public void ChangeSprites()
    {

        foreach (SpriteToChange obSprite in Sprites)
        {
            // An entry missing either its renderer or its new sprite is skipped with a log naming
            // the event's manager, and the loop goes on to the next entry.
            if (obSprite.spriteToChange != null && obSprite.newSprite != null)
            {
                obSprite.spriteToChange.sprite = obSprite.newSprite;
            }
            else
            {
                Debug.Log("missing sprites in ChangeSprites : " + manager.name);
            }
        }

    }
	
	public override void OnEventEnter()
	{
		ChangeSprites();
		
		manager.EndCurrentEvent(this);
	}
	
	public override void OnFastForward()
	{
		OnEventEnter();
	}
}

[System.Serializable]
public class SpriteToChange{
    public SpriteRenderer spriteToChange;
    public Sprite newSprite;
}
