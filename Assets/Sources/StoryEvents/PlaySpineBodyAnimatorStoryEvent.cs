/*
 * Plays a Spine clip on one layer of a character's SpineBodyAnimator, with optional caching, a
 * looping follow-up, a teleport and control of the character's random idle animations. Entry stops
 * idle animations, may start doTeleport, and starts PlayAnimation on the character. That coroutine
 * finds the animator components, maps partsToAnimate to a layer, then either ends at once or
 * starts the timer checked in OnEventUpdate. EndEvent applies the after-teleport, the follow-up
 * and the affectRandomIdles setting before telling the manager. Without a SpineBodyAnimator it
 * only tells the manager.
 */
using UnityEngine;
using System.Collections;

public class PlaySpineBodyAnimatorStoryEvent : StoryEvent
{


    public Character character;
    private SpineBodyAnimator spineBodyAnimator;
    private Spine.Unity.SkeletonAnimation SkelAnim;
    public string clipToPlay;
    public PartsToAnimate partsToAnimate;
    /// <summary>
    /// PlayAnimation maps these to layers: all 0, legs 1, torso 2, eyebrows 3, pupils 4. Legs and
    /// torso take layers in the reverse of their order here.
    /// </summary>
    public enum PartsToAnimate { all, torso, legs, eyebrows, pupils }

    private int animLayer;
    public CacheThisAnimation cacheThisAnimation;
    public enum CacheThisAnimation { No, Yes, Followup }

    public AffectRandomIdles affectRandomIdles;
    /// <summary>
    /// Applied in EndEvent. No leaves idles off as OnEventEnter set them, Enable turns them back
    /// on, and Disable keeps them off.
    /// </summary>
    public enum AffectRandomIdles { No, Enable, Disable}

    [HideInInspector]
    public IdleStateAnimator ISA;

    public bool finishImmediately = true;
	public bool autoDuration;
    public float duration = 1f;
	private float animCount;
    public bool loop;
	private bool animHasPlayed;
    private bool beginTimer;

    public bool FollowUpAnim;
    public string FollowUpAnimName;

    public Teleport teleport;
    public enum Teleport { none, before, after}
    public bool autoTeleport;
    public Vector2 destination;
    private Transform teleportTrans;
    private string teleportString;

    public override string description
    {

        get
        {
            if (teleport != Teleport.none)
            {
                teleportString = " T ";
                if (teleport == Teleport.before)
                {
                    teleportString = " T ^^^";
                }
                if (teleport == Teleport.after)
                {
                    teleportString = " T vvv";
                }
            }
            else
            {
                teleportString = string.Empty;
            }

            string teleportIsAuto = autoTeleport == true && teleport != Teleport.none ? "+" : string.Empty;
            string finish = finishImmediately ? "*" : "(auto)";
			string dura = autoDuration ? finish : duration.ToString() + "s";
			// Example: duration 1.5, autoDuration off, teleport after without autoTeleport gives
			// "<name> '<clip>' 1.5s T vvv".
			return character.name + " '" + clipToPlay +"' " + dura + teleportString + teleportIsAuto;

        }
    }


    public override void OnEventUpdate()
    {
		if (beginTimer == true)
		{

			if (animCount < duration)
			{
				animCount += Time.deltaTime;
			}


		}


		// Example: with duration 1.5 at 30 fps this branch is reached after about 45 updates.
		// Tracks are then cleared on every layer before EndEvent runs.
		if (animCount >= duration)
		{
			animHasPlayed = true;      
			animCount = 0;
			SkelAnim.state.ClearTracks();

			EndEvent();
		}
    }

    public IEnumerator doTeleport()
    {
        yield return new WaitForEndOfFrame();
        if (autoTeleport == true)
        {
            teleportTrans = character.transform.FindChild("teleport").GetComponent<Transform>();
            destination = new Vector2(teleportTrans.position.x, teleportTrans.position.y);
			Debug.Log(destination);
        }
		// The move is made by a TeleportCharacterAction built for this character and destination.
		TeleportCharacterAction telePortAction = new TeleportCharacterAction(character, destination);
		telePortAction.Execute();
		if (teleport == Teleport.after)
		{
			manager.EndCurrentEvent(this);
		}
    }

    public override void OnEventEnter()
	{

		// Idle animations are held off for the whole clip so they cannot replace it; EndEvent
		// decides whether they come back.
		ISA = character.transform.GetComponent<IdleStateAnimator>();

		if (ISA != null)
		{
			ISA.canAnimateIdle = false;
		}

        if (teleport == Teleport.before)
        {
            character.StartCoroutine(doTeleport());
        }
        character.StartCoroutine(PlayAnimation());

	}

    public override void OnRewind()
    {

        animCount = 0;
        // Destination is zeroed on rewind whether or not autoTeleport is set.
        destination = new Vector2(0, 0);

    }

    public IEnumerator PlayAnimation()
    {

        yield return new WaitForEndOfFrame();
        animCount = 0;
        // EndEvent depends on this lookup. If PlayAnimation has never run, as when fast-forwarding
        // straight past, the field is null and EndEvent only ends the event.
        spineBodyAnimator = character.GetComponentInChildren<SpineBodyAnimator>();
        SkelAnim = character.GetComponentInChildren<Spine.Unity.SkeletonAnimation>(); 

        if (cacheThisAnimation == CacheThisAnimation.Yes)
        {
            spineBodyAnimator.UpdateCachedAnim(clipToPlay, loop);
        }


        // Example: torso selects layer 2, and the follow-up clip in EndEvent reuses that same
        // layer.
        if (partsToAnimate == PartsToAnimate.all)
        {
            animLayer = 0;
        }
        if (partsToAnimate == PartsToAnimate.legs)
        {
            animLayer = 1;
        }
        if (partsToAnimate == PartsToAnimate.torso)
        {
            animLayer = 2;
        }
        if (partsToAnimate == PartsToAnimate.eyebrows)
        {
            animLayer = 3;
        }
        if (partsToAnimate == PartsToAnimate.pupils)
        {
            animLayer = 4;
        }

        if (finishImmediately == false)
        {
            if (SkelAnim != null)
            {
                SkelAnim.state.ClearTracks();
            }    // to make sure animation plays again
            if (spineBodyAnimator != null)
            {
                spineBodyAnimator.animateCharacter(animLayer, clipToPlay, loop);
            }
            
			// The timer starts even when no SpineBodyAnimator was found.
			beginTimer = true;

			if (autoDuration == true)
			{
				
			this.duration = SkelAnim.skeleton.data.FindAnimation(clipToPlay).duration; //checking length of animation to count back


		}
		}
        else
        {
            if (spineBodyAnimator != null)
            {
                spineBodyAnimator.animateCharacter(animLayer, clipToPlay, loop);
            }
			
		EndEvent();
        }
    }

    /// <summary>
    /// Skips the clip and any before-teleport. EndEvent still applies the follow-up, the
    /// after-teleport and the idle setting when an animator was found earlier.
    /// </summary>
    public override void OnFastForward()
	{
      EndEvent();
		
	}

    private void EndEvent()
    {

        if (spineBodyAnimator != null)
        {
            if (teleport == Teleport.after && autoTeleport == false)
            {
                character.StartCoroutine(doTeleport());
            }

            if (FollowUpAnim == true)
            {

                spineBodyAnimator.animateCharacter(animLayer, FollowUpAnimName, true);

                if (cacheThisAnimation == CacheThisAnimation.Followup)
                {
                    spineBodyAnimator.UpdateCachedAnim(FollowUpAnimName, true);
                }


            }

            if (teleport == Teleport.after && autoTeleport == true)
            {

                character.StartCoroutine(doTeleport());
            }

				// The idle setting is only applied when the character has an IdleStateAnimator.
				if (character.transform.GetComponent<IdleStateAnimator>())
				{
					
					if(ISA != null)
					{
						if (affectRandomIdles == AffectRandomIdles.Disable)
						{
							ISA.canAnimateIdle = false;
						}
						if (affectRandomIdles == AffectRandomIdles.Enable)
						{
							ISA.canAnimateIdle = true;
						}
					}

					Debug.Log(ISA.canAnimateIdle);



				}

				



            manager.EndCurrentEvent(this);

        }
        else
        {
            manager.EndCurrentEvent(this);		
        }

    }

}
