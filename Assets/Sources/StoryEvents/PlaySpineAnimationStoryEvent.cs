/*
 * Plays a named Spine clip through a SpineBodyAnimator, with optional caching, a looping follow-up
 * clip and a teleport before or after. Entry may start doTeleport, then starts PlayAnimation,
 * which runs at frame end. With finishImmediately the clip is started and the event ends at once.
 * Otherwise OnEventUpdate counts deltaTime up to duration, which autoDuration takes from the
 * clip's stored length, then clears tracks and ends. EndEvent applies the after-teleport and the
 * follow-up clip before telling the manager.
 */
using UnityEngine;
using System.Collections;

public class PlaySpineAnimationStoryEvent : StoryEvent
{

    //new spine anim story event, copy and modify from SpineBodyAnim Event.


    public SpineBodyAnimator spineBodyAnimator;
	private Spine.Unity.SkeletonAnimation SkelAnim;
	public string clipToPlay;
    public bool finishImmediately = true;
    public float duration = 1f;
    public CacheThisAnimation cacheThisAnimation;
    /// <summary>
    /// Yes caches the main clip when it starts. Followup caches FollowUpAnimName when EndEvent
    /// plays it. No caches nothing.
    /// </summary>
    public enum CacheThisAnimation { No, Yes, Followup}

	public bool autoDuration;
	private float animCount;
    public bool loop;
	private bool animHasPlayed;
    private bool beginTimer;

    public bool FollowUpAnim;
    public string FollowUpAnimName;

    public Teleport teleport;
    public enum Teleport { none, before, after }
    public bool autoTeleport;
    /// <summary>
    /// Target position. With autoTeleport it is overwritten from the child named "teleport", and
    /// OnRewind clears it back to zero in that case.
    /// </summary>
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
            // Example: clip "wave", duration 2, autoDuration off, teleport before with
            // autoTeleport gives "<name>  'wave' 2s T ^^^+". With autoDuration on, "2s" becomes
            // "*" or "(auto)" depending on finishImmediately.
            return spineBodyAnimator.name + "  '" + clipToPlay +"' " + dura + teleportString + teleportIsAuto;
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


       // animCount stays at 0 until PlayAnimation sets beginTimer, so with a positive duration
       // this branch waits for timing to start. Example: duration 1 at 60 fps ends after about 60
       // updates.
       if (animCount >= duration)
       {
            animHasPlayed = true;      
            animCount = 0;
            // Clearing tracks stops the clip, looping or not, before EndEvent can start any
            // follow-up clip.
            SkelAnim.state.ClearTracks();
            EndEvent();
        }
    }

    public IEnumerator doTeleport()
    {
        // Resumes at the end of the frame and moves the animator's transform directly.
        yield return new WaitForEndOfFrame();
        if (autoTeleport == true)
        {
            // Takes the marker's world position at this moment, so a direct child named "teleport"
            // must exist.
            teleportTrans = spineBodyAnimator.transform.FindChild("teleport").GetComponent<Transform>();
            destination = new Vector2(teleportTrans.position.x, teleportTrans.position.y);
            Debug.Log(destination);
        }
        spineBodyAnimator.transform.position = new Vector2(destination.x, destination.y);
        // In after mode this coroutine also reports the event's end to the manager once the move
        // is done.
        if (teleport == Teleport.after)
        {
            manager.EndCurrentEvent(this);
        }
    }

    public override void OnEventEnter()
	{

        if (teleport == Teleport.before)
        {
            spineBodyAnimator.StartCoroutine(doTeleport());
        }
        // Both coroutines run on the animator's GameObject and wait until the end of the frame.
        spineBodyAnimator.StartCoroutine(PlayAnimation());
	}

    public override void OnRewind()
    {

        animCount = 0;
        if (autoTeleport == true)
        {
            destination = new Vector2(0, 0);
        }

    }

    public IEnumerator PlayAnimation()
    {

        yield return new WaitForEndOfFrame();
        animCount = 0;
        SkelAnim = spineBodyAnimator.GetComponent<Spine.Unity.SkeletonAnimation>();
        if (cacheThisAnimation == CacheThisAnimation.Yes)
        {
            spineBodyAnimator.UpdateCachedAnim(clipToPlay, loop);
        }
        if (finishImmediately == false)
        {
            SkelAnim.state.ClearTracks();    // to make sure animation plays again
            spineBodyAnimator.animateCharacter(0, clipToPlay, loop);
            beginTimer = true;

            // autoDuration replaces duration after the timer is switched on; both are set before
            // the next OnEventUpdate reads them.
            if (autoDuration == true)
			{

				this.duration = SkelAnim.skeleton.data.FindAnimation(clipToPlay).duration; //checking length of animation to count back
                

			}

            Debug.Log(spineBodyAnimator.name + " played  '" + clipToPlay + "'");
        }
        else
        {
            spineBodyAnimator.animateCharacter(0, clipToPlay, loop);
            EndEvent();
        }
    }

    /// <summary>
    /// Plays the clip without waiting and ends. Both branches make the same call, and no timer
    /// starts.
    /// </summary>
    public override void OnFastForward()
	{

        if (teleport == Teleport.before)
        {
            spineBodyAnimator.StartCoroutine(doTeleport());
        }

        if (finishImmediately == false)
        {
            spineBodyAnimator.animateCharacter(0, clipToPlay, loop);
        }
        else
        {
            spineBodyAnimator.animateCharacter(0, clipToPlay, loop);
        }
        EndEvent();


    }

    private void EndEvent()
    {
        // A manual after-teleport is started before the follow-up clip and an automatic one after
        // it. Both only move the character at frame end, after this method has returned.
        if (teleport == Teleport.after && autoTeleport == false)
        {
            spineBodyAnimator.StartCoroutine(doTeleport());
        }

        if (FollowUpAnim == true)
        {

            spineBodyAnimator.animateCharacter(0, FollowUpAnimName, true);

            if (cacheThisAnimation == CacheThisAnimation.Followup)
            {
                spineBodyAnimator.UpdateCachedAnim(FollowUpAnimName, true);
            }
            

        }

        if (teleport == Teleport.after && autoTeleport == true)
        {

            spineBodyAnimator.StartCoroutine(doTeleport());

        }

        manager.EndCurrentEvent(this);

		
	}
}
