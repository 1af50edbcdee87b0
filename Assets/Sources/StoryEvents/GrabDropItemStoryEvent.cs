/*
 * Plays a character's grab or place animation, then adds or removes an inventory item. Entry locks
 * touch input and idle animations, chooses the clip from the item's height and direction, times it
 * by the clip's stored length and subscribes to the skeleton's Spine events. A "GrabItem" event in
 * the clip toggles interactions, sprites and sounds at that moment; if none arrives, OnEventUpdate
 * does it when the timer runs out. The end of the timer then restores input and idles, updates the
 * inventory and ends the event. Fast-forward does the same work without animating.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GrabDropItemStoryEvent : StoryEvent
{

    #region Public Variables

    public Character character;
    private string characterName;
    public string itemKey;

    public ItemPosition itemPosition;

    /// <summary>
    /// none and TopN have no branch in OnEventEnter, so with them the Anim value set in the
    /// inspector is played as it stands.
    /// </summary>
    public enum ItemPosition { none, Floor, Low, Mid, High, Top, TopN }

    public string Anim;

    public float AnimDuration;

    [HideInInspector]

    public float effectTime;


    public SpriteStateHandler[] enableSprites;

    public SpriteStateHandler[] disableSprites;

    public Interaction[] EnableInteractions;

    public Interaction[] DisableInteractions;

    public SoundSource[] Sounds;


    /// <summary>
    /// True grabs the item (Grab_ clips, item added); false places it (Place_ clips, item removed).
    /// </summary>
    public bool pickingUpItem = true;

    private float count;

    private float effectCount;

    private bool beginTimer;

    private SpineBodyAnimator spineBodyAnim;

    private MoveStateAnimator walkStateAnim;

    private Spine.Unity.SkeletonAnimation skelAnim;

    /// <summary>
    /// Set when the Spine "GrabItem" event has already applied the side effects, so the end of the
    /// timer does not apply them a second time. It is cleared on each entry.
    /// </summary>
    private bool activatedBySpine;

    #endregion

    #region Internal Variables

    public GrabDropItemStoryEvent()
    {

    }

    #endregion

    #region Public Functions

    public override string description
    {

        get
        {

            if (character != null)
            {

                characterName = character.name.ToString();

            }
			
			// Example: picking up "lamp" with 2 enabled and 0 disabled sprites, 1 enabled and 1
			// disabled interaction and a duration of 1.5 gives "<name> gets lamp 1.5s, Spr 2/0 ,
			// Int 1/1".
			return characterName + (pickingUpItem?" gets ":" drops ") + itemKey + " " + AnimDuration + "s, Spr " + enableSprites.Length + "/" + disableSprites.Length + " , Int " + EnableInteractions.Length  + "/" + DisableInteractions.Length;


        }
    }

    /// <summary>
    /// Spine event handler subscribed in OnEventEnter. Only the event named "GrabItem" counts; any
    /// other event from the clip is ignored.
    /// </summary>
    public void OnEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (e.Data.name == "GrabItem") 
        {
            DoSpritesAndInteractions();            
            activatedBySpine = true;
        }        
    }
    public override void OnEventUpdate()
    {
	    
        // The timer only runs after OnEventEnter has set beginTimer, and count stops growing once
        // it reaches AnimDuration.
        if (beginTimer == true)
        {
            if (count < AnimDuration)
            {
                count += Time.deltaTime;
                effectCount += Time.deltaTime;
            }
        }


        // Example: a 1.2 s clip at 60 fps reaches this branch after about 72 updates. The branch
        // restores the input and idle animation that OnEventEnter switched off.
        if (count >= AnimDuration)
        {
			TouchManager.instance.inputEnabled = true;
            character.GetComponent<IdleStateAnimator>().canAnimateIdle = true;
            count = 0;

            if (activatedBySpine == false)
            {
                Debug.Log("no trigger in anim. Doing extra bits anyway");
                DoSpritesAndInteractions();
            }
            DoItems();
            EndEvent();
        }
    }


    void DoItems()
    {
        // The item goes to whichever character CharacterManager reports as interactive, which need
        // not be this event's character.
        if (pickingUpItem) {
            InventoryManager.instance.AddItemByName (itemKey, CharacterManager.instance.interactiveCharacterName, true);
        }
        if (!pickingUpItem) {
            InventoryManager.instance.RemoveItemByName (itemKey);
        }
    }


    /// <summary>
    /// Order: enable interactions, disable interactions, enable sprites, disable sprites, then play
    /// sounds. Each interaction gets SetClickable followed by CheckClickable. A null entry is
    /// logged with the character, the manager and the current event index, then skipped.
    /// </summary>
    void DoSpritesAndInteractions()
    {

        foreach (Interaction obInteractions in EnableInteractions)
        {
            if (obInteractions != null)
            {
                obInteractions.SetClickable(true);
                obInteractions.CheckClickable();
            }
            else
            {
                Debug.Log("Missing enable interaction: "+character.name+" in " + this.manager.name +" "+ this.manager.currentIndex);
            }
        }

        foreach (Interaction obInteractions in DisableInteractions)
        {
            if (obInteractions != null)
            {
                obInteractions.SetClickable(false);
                obInteractions.CheckClickable();
            }
            else
            {
                Debug.Log("Missing disable interaction: "+character.name+" in " + this.manager.name +" "+ this.manager.currentIndex);
            }
        }

        foreach (SpriteStateHandler obSpriteState in enableSprites)
        {
            if (obSpriteState != null)
            {
                obSpriteState.SetState(true);
            }
            else
            {
                Debug.Log("Missing enable sprite: "+character.name+" in " + this.manager.name +" "+ this.manager.currentIndex);
            }
        }

        foreach (SpriteStateHandler obSpriteState in disableSprites)
        {
            if (obSpriteState != null)
            {
                obSpriteState.SetState(false);
            }
            else
            {
                Debug.Log("Missing disable sprite: "+character.name+" in " + this.manager.name +" "+ this.manager.currentIndex);
            }
        }

        foreach (SoundSource sndObject in Sounds)
        {
            if (sndObject != null && Sounds.Length > 0)
            {
                sndObject.PlaySound();
            }
            else
            {
                Debug.Log("Missing sound: "+character.name+" in " + this.manager.name +" "+ this.manager.currentIndex);
            }
        }

    }



    public override void OnEventEnter()
    {
		// Input stays off until the timer ends or fast-forward runs.
		TouchManager.instance.inputEnabled = false;
        activatedBySpine = false;
        count = 0;
        effectCount = 0;
        spineBodyAnim = character.GetComponentInChildren<SpineBodyAnimator>();
        walkStateAnim = character.GetComponent<MoveStateAnimator>();
        skelAnim = spineBodyAnim.skeletonAnim;
        // Subscribed here and removed in EndEvent, so the grab event can only reach OnEvent
        // between the two.
        skelAnim.state.Event += OnEvent;
       

        if (pickingUpItem == true)
        {

            if (itemPosition == ItemPosition.Top)
            {
                Anim = "Grab_top_E";
                AnimDuration = 1.767f;
            }

            if (itemPosition == ItemPosition.High)
            {
                Anim = "Grab_high_E";
                AnimDuration = 1.767f;
            }

            if (itemPosition == ItemPosition.Mid)
            {
                Anim = "Grab_mid_E";
                AnimDuration = 1.133f;
            }

            if (itemPosition == ItemPosition.Low)
            {
                Anim = "Grab_low_E";
                AnimDuration = 1.667f;
            }

            if (itemPosition == ItemPosition.Floor)
            {
                Anim = "Grab_floor_E";
                AnimDuration = 1.667f;
            }

        }

        if (pickingUpItem == false)
        {

            if (itemPosition == ItemPosition.Top)
            {
                Anim = "Place_top_E";
                AnimDuration = 1.333f;
            }

            if (itemPosition == ItemPosition.High)
            {
                Anim = "Place_high_E";
                AnimDuration = 1.333f;
            }

            if (itemPosition == ItemPosition.Mid)
            {
                Anim = "Place_mid_E";
                AnimDuration = 1.3f;
            }

            if (itemPosition == ItemPosition.Low)
            {
                Anim = "Place_low_E";
                AnimDuration = 1.433f;
            }

            if (itemPosition == ItemPosition.Floor)
            {
                Anim = "Place_floor_E";
                AnimDuration = 1.433f;
            }

        }

        character.GetComponent<IdleStateAnimator>().canAnimateIdle = false;
        // The fixed durations above are replaced by the clip's stored length, so only the clip
        // name chosen there affects timing. FindAnimation needs Anim to exist in this skeleton.
        AnimDuration = skelAnim.skeleton.data.FindAnimation(Anim).duration;
        beginTimer = true;

        character.StartCoroutine(PlayAnimation());


    }


    public IEnumerator PlayAnimation()
    {

        // Waits until the end of the frame, then clears all tracks and plays Anim once on track 0
        // without looping. The timer has already been counting since entry.
        yield return new WaitForEndOfFrame();
        spineBodyAnim.skeletonAnim.state.ClearTracks();
        spineBodyAnim.animateCharacter(0, Anim, false); 

    }


    #endregion  GO_EVENTS

    /// <summary>
    /// Applies the side effects, the inventory change and the unlocking without playing the clip or
    /// subscribing to Spine events.
    /// </summary>
    public override void OnFastForward()
    {
        DoSpritesAndInteractions();

        DoItems();
        TouchManager.instance.inputEnabled = true;
        character.GetComponent<IdleStateAnimator>().canAnimateIdle = true;
        EndEvent();
    }

    void EndEvent()
    {
        // Unsubscribing before ending stops later Spine events on this skeleton from reaching this
        // event after it has finished.
        if (skelAnim != null)
        {
            skelAnim.state.Event -= OnEvent;
        }
        manager.EndCurrentEvent(this);
    }


}
