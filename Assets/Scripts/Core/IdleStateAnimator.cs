/*
 * Plays idle animations on a character's Spine body. With usingRandomIdle set, FindNextAnim picks
 * a clip from the list for the mood read from TalkStateAnimator. PlayIdleAnimations plays that
 * clip once, then loops the list's first entry for 5 to 9 seconds and calls FindNextAnim again, so
 * idle keeps cycling until the coroutines are stopped. Entering the state subscribes to heading
 * changes and starts the cycle. Exiting or changing mood stops all coroutines, and a heading
 * change can restart playback of the current clip.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

/// <summary>
/// Idle animator.
/// </summary>
public class IdleStateAnimator : CharacterStateAnimator
{
	private const string lowActivityStateName = "Low_activity_state";
	private const string highActivityStateName = "High_activity_state";

	private const int lowActivityStateCount = 2;
	private const int highActivityStateCount = 1;

	private const int lowClipPlayedThresholdCount = 6;

    public bool usingRandomIdle;

    [HideInInspector]
    public bool canAnimateIdle = true;

    [SerializeField]
    public IdleAnim[] Neutral;
    [SerializeField]
    public IdleAnim[] Happy;
    [SerializeField]
    public IdleAnim[] Sad;
    [SerializeField]
    public IdleAnim[] Angry;
    [SerializeField]
    public IdleAnim[] Confused;
    [SerializeField]
    public IdleAnim[] Suspicious;
    [SerializeField]
    public IdleAnim[] Excited;
    [SerializeField]
    public IdleAnim[] Intrigued;
    [SerializeField]
    public IdleAnim[] Relieved;
    [SerializeField]
    public IdleAnim[] Scared;
    [SerializeField]
    public IdleAnim[] Thinking;
    
    [HideInInspector]
    public string currentMood;
    [HideInInspector]
    public string currentAnimName;
    [HideInInspector]
    public float currentLength;
    [HideInInspector]
    public bool currentLoop;

    private string lastAnim;

    [System.Serializable]
    public class IdleAnim
    {
        [SerializeField]
        public bool repeat;

        [SerializeField]
        public string Name;
        [SerializeField]
        [HideInInspector]
        public float Length;

    }
    [SerializeField]
    public IdleAnim[] currentAnimList;
    [SerializeField]
    public IdleAnim currentAnim;
    private SpineBodyAnimator spineBodyAnimator;

	private int lowClipPlayedCount;

	protected override string GetSpritePath ()
	{
		return "IdleSprite";
	}

	public override void OnStateEnter ()
	{
        // Looked up on each entry; PlayIdleAnimations does nothing while it is null.
        spineBodyAnimator = transform.GetComponentInChildren<SpineBodyAnimator>();

        // Paired with the unsubscribe in OnStateExit, so repeated entries do not add the handler
        // twice.
        characterHeading.onHeadingChanged += OnHeadingChanged;

        FindNextAnim();
    }

	public override void OnStateUpdate ()
	{
	}

	public override void OnStateExit ()
	{
		StopAllCoroutines ();
		lowClipPlayedCount = 0;

        characterHeading.onHeadingChanged -= OnHeadingChanged;
    }

    public void SetBodyMood(string mood)
    {
        // With random idle on, FindNextAnim replaces this mood with the one from
        // TalkStateAnimator.
        currentMood = mood;
        StopAllCoroutines();
        FindNextAnim();
    }

    public void FindNextAnim()
    {
        if (usingRandomIdle)
        {
            // Nothing is picked while idle animation is blocked or the character is carrying
            // something, and the cycle stops there until something calls this again.
            if (canAnimateIdle && !gameObject.GetComponent<Character>().isCarrying)
            {
                currentMood = transform.GetComponent<TalkStateAnimator>().currentMoodString;
                // Only Neutral, Sad and Scared choose their own lists; every other mood uses
                // Neutral.
                if (currentMood == "Neutral")
                {
                    currentAnimList = Neutral;
                }
                else if (currentMood == "Sad")
                {
                    currentAnimList = Sad;
                }
                else if (currentMood == "Scared")
                {
                    currentAnimList = Scared;
                }
                else
                {
                    currentAnimList = Neutral;
                }
                if (currentAnimList.Length > 0)
                {
                    // Integer Random.Range excludes its upper bound, so any index from 0 to Length
                    // - 1 can be chosen.
                    currentAnim = currentAnimList[Random.Range(0, currentAnimList.Length)];
                    currentAnimName = currentAnim.Name;
                    if (currentAnim.repeat == true)
                    {
                        // Repeating clips get 1 to 4 times their length: a 1.5-second clip gives
                        // 1.5 to 6 seconds.
                        currentLength = Random.Range(1, 5) * currentAnim.Length;
                        currentLoop = true;
                    }
                    else
                    {
                        currentLength = currentAnim.Length;
                        currentLoop = false;
                    }
                }
                else
                {
                    // Fallback when the mood's list is empty.
                    currentAnimName = "Idle_E";
                    currentLength = 2;
                    currentLoop = true;

                }
                StartCoroutine(this.PlayIdleAnimations(currentAnimName, currentLoop, currentLength));
            }
        }
    }

    IEnumerator PlayIdleAnimations(string Anim, bool Loop, float AnimLength)
    {
        if (canAnimateIdle)
        {
            if (spineBodyAnimator != null)
            {
                // Waits in quarter-second steps until the skeleton's animation state exists.
                while (spineBodyAnimator.skeletonAnim.state == null)
                {
                    yield return new WaitForSeconds(0.25f);
                }

                spineBodyAnimator.skeletonAnim.state.ClearTracks();
                spineBodyAnimator.animateCharacter(0, Anim, Loop);
                // The passed length is replaced by the clip's own duration from the skeleton data,
                // so the wait matches the clip.
                AnimLength = spineBodyAnimator.skeletonAnim.skeleton.data.FindAnimation(Anim).duration;
                yield return new WaitForSeconds(AnimLength);
                // Integer range, giving 5 to 9 seconds of looping before the next pick.
                currentLength = Random.Range(5, 10);

                if ((currentAnimList == null || currentAnimName == null) == true)
                {
                    currentAnimName = "Idle_E";
                }
                else
                {
                    if (currentAnimList.Length > 0)
                    {
                        // The follow-up loop uses the list's first entry, falling back to
                        // Neutral's first entry or to Idle_E.
                        currentAnimName = currentAnimList[0].Name;

                    }
                    else
                    {
                        currentAnimList = Neutral;
                        currentAnimName = currentAnimList.Length > 0 ? currentAnimList[0].Name : "Idle_E";
                    }
                }

                lastAnim = currentAnimName;
                spineBodyAnimator.skeletonAnim.state.ClearTracks();
                spineBodyAnimator.animateCharacter(0, currentAnimName, true);
                yield return new WaitForSeconds(currentLength);
                // Calls back into FindNextAnim, which starts a new coroutine, so idle keeps
                // cycling.
                FindNextAnim();
            }
        }
    }

    public void OnHeadingChanged()
    {
        // Stops the running cycle first, so the restart below does not run alongside it.
        StopAllCoroutines();
        // Without random idle this only resets the stored idle fields to Idle_E; no clip is
        // started here.
        if (usingRandomIdle == false)
        {
            if (lastAnim != null && lastAnim != currentAnim.ToString())
            {
                currentAnimName = "Idle_E";
                currentLength = 2;
                currentLoop = true;
            }
        }
        else
        {
            if (lastAnim != null)
            {
                if (canAnimateIdle)
                {
                    if (lastAnim != currentAnim.ToString())
                    {
                        // Restarts playback with the current clip name, loop flag and length,
                        // after which the usual cycle continues.
                        StartCoroutine(this.PlayIdleAnimations(currentAnimName, currentLoop, currentLength));
                    }
                }
            }
        }
    }
}
