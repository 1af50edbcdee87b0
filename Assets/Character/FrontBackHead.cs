/*
 * Chooses which of up to three head sprites a character shows (front talk head, quarter head or
 * back head) from headstate, and sets their z order. With usingLayeredHeads, Awake finds the three
 * child renderers by name and places each at z 0.1 or -0.1 according to its OnTop flag. swapHeads
 * then enables only the sprite for the current headstate, every frame unless a Spine head is
 * showing. In the front state it can also replace the talk head's sprite with a mood sprite when
 * the character faces south.
 */
using UnityEngine;

public class FrontBackHead : MonoBehaviour 
{
    public bool usingLayeredHeads;
    public SpriteRenderer talkHead;
    public bool talkSpriteOnTop;
    public SpriteRenderer quarterHead;
    public bool quarterHeadOnTop;
    public SpriteRenderer backHead;
    public bool backHeadOnTop;

	public enum HeadState { front, quarter, back, none };
	public HeadState headstate;


    
    private Vector3 cacheScale;
    /// <summary>
    /// Taken from the talk head on each swapHeads call; it is turned off while the south-facing
    /// mood sprite is shown and turned back on otherwise.
    /// </summary>
    [HideInInspector]
    public Animator FBHanimator;

    /// <summary>
    /// While true, Update stops calling swapHeads and the layered sprites stay hidden;
    /// showSpineHead sets it and hideSpineHead clears it.
    /// </summary>
    public bool spineHead;
	public Character character;
	public bool usingFrontHeads;
	/// <summary>
	/// frontZ is used for a sprite flagged OnTop and backZ for one that is not, in Awake and when
	/// flipped is true in swapHeadZ.
	/// </summary>
	private float frontZ = 0.1f;
	private float backZ = -0.1f;


	/// <summary>
	/// One sprite per mood; swapHeads picks a field by matching TalkStateAnimator.currentMoodString
	/// against these exact names.
	/// </summary>
	[System.Serializable]
	public class FrontHeads
	{
		public Sprite Neutral;
		public Sprite Thinking;
		public Sprite Happy;
		public Sprite Excited;
		public Sprite Intrigued;
		public Sprite Relieved;
		public Sprite Sad;
		public Sprite Confused;
		public Sprite Scared;
		public Sprite Suspicious;
		public Sprite Angry;
	}
	public FrontHeads frontHeads;
	private Sprite frontSprite;


    void Start()
    {
        swapHeads();
    }

    /// <summary>
    /// Runs before Start, so the child renderers and their z positions are set before the first
    /// swapHeads.
    /// </summary>
    void Awake()
    {
        cacheScale = transform.localScale;
        if (usingLayeredHeads == true)
        {
            // With usingLayeredHeads, the children must be named TalkSprite, QuarterHead and
            // BackHead, and whatever was assigned in the inspector is replaced.
            talkHead = transform.FindChild("TalkSprite").gameObject.GetComponent<SpriteRenderer>();
            if (talkSpriteOnTop == true)
            {
                talkHead.transform.localPosition = new Vector3(talkHead.transform.localPosition.x, talkHead.transform.localPosition.y, frontZ);
            }
            if (talkSpriteOnTop == false)
            {
                talkHead.transform.localPosition = new Vector3(talkHead.transform.localPosition.x, talkHead.transform.localPosition.y, backZ);
            }

            quarterHead = transform.FindChild("QuarterHead").gameObject.GetComponent<SpriteRenderer>();
            if(quarterHeadOnTop == true)
            {
                quarterHead.transform.localPosition = new Vector3(quarterHead.transform.localPosition.x, quarterHead.transform.localPosition.y, frontZ);
            }
            if (quarterHeadOnTop == false)
            {
                quarterHead.transform.localPosition = new Vector3(quarterHead.transform.localPosition.x, quarterHead.transform.localPosition.y, backZ);;
            }

            backHead = transform.FindChild("BackHead").gameObject.GetComponent<SpriteRenderer>();
            if(backHeadOnTop == true)
            {
                backHead.transform.localPosition = new Vector3(backHead.transform.localPosition.x, backHead.transform.localPosition.y, frontZ);
            }
            if (backHeadOnTop == false)
            {
                backHead.transform.localPosition = new Vector3(backHead.transform.localPosition.x, backHead.transform.localPosition.y, backZ);
            }

            Debug.Log(talkHead.transform.parent.name + "using new head");
        }
    }
    void Update()
    {
        if(spineHead == false)
        {
            swapHeads();
        }
	}

	/// <summary>
	/// Sets each head's z from its OnTop flag and inverts the choice when flipped is false. With
	/// talkSpriteOnTop true, flipped true gives z 0.1 and flipped false gives -0.1. The quarter and
	/// back heads are changed only if assigned.
	/// </summary>
	public void swapHeadZ(bool flipped)
	{
		if (flipped == true) {
			if (talkSpriteOnTop == true) {
				talkHead.transform.localPosition = new Vector3 (talkHead.transform.localPosition.x, talkHead.transform.localPosition.y, frontZ);
			} else {
				talkHead.transform.localPosition = new Vector3 (talkHead.transform.localPosition.x, talkHead.transform.localPosition.y, backZ);;
			}
		}
		if (flipped == false) {
			if (talkSpriteOnTop == false) {
				talkHead.transform.localPosition = new Vector3 (talkHead.transform.localPosition.x, talkHead.transform.localPosition.y, frontZ);
			} else {
				talkHead.transform.localPosition = new Vector3 (talkHead.transform.localPosition.x, talkHead.transform.localPosition.y, backZ);
			}
		}
		if (quarterHead != null) {
			if (flipped == true) {
				if (quarterHeadOnTop == true) {
					quarterHead.transform.localPosition = new Vector3 (quarterHead.transform.localPosition.x, quarterHead.transform.localPosition.y, frontZ);
				} else {
					quarterHead.transform.localPosition = new Vector3 (quarterHead.transform.localPosition.x, quarterHead.transform.localPosition.y, backZ);
				}
			}
			if (flipped == false) {
				if (quarterHeadOnTop == false) {
					quarterHead.transform.localPosition = new Vector3 (quarterHead.transform.localPosition.x, quarterHead.transform.localPosition.y, frontZ);
				} else {
					quarterHead.transform.localPosition = new Vector3 (quarterHead.transform.localPosition.x, quarterHead.transform.localPosition.y, backZ);
				}
			}
		}
		if (backHead != null) {
			if (flipped == true) {
				if (backHeadOnTop == true) {
					backHead.transform.localPosition = new Vector3 (backHead.transform.localPosition.x, backHead.transform.localPosition.y, frontZ);
				} else {
					backHead.transform.localPosition = new Vector3 (backHead.transform.localPosition.x, backHead.transform.localPosition.y, backZ);
				}
			}
			if (flipped == false) {
				if (backHeadOnTop == false) {
					backHead.transform.localPosition = new Vector3 (backHead.transform.localPosition.x, backHead.transform.localPosition.y, frontZ);
				} else {
					backHead.transform.localPosition = new Vector3 (backHead.transform.localPosition.x, backHead.transform.localPosition.y, backZ);
				}
			}
		}
	}

    /// <summary>
    /// The affector argument is not used. The layered sprites hidden here stay hidden while
    /// spineHead is true, because Update no longer calls swapHeads.
    /// </summary>
    public void showSpineHead(string affector)
    {
        spineHead = true;
        if(usingLayeredHeads)
        {
            talkHead.enabled = false;
            if(quarterHead != null)
            {
                quarterHead.enabled = false;
            }
            if(backHead != null)
            {
                backHead.enabled = false;
            }
        }
    }
    /// <summary>
    /// Clears the flag and calls swapHeads at once, so the right sprite reappears without waiting
    /// for Update.
    /// </summary>
    public void hideSpineHead(string affector)
    {
        spineHead = false;
        swapHeads();
    }

    public void swapHeads()
    {
        // The animator is fetched again on every call; if talkHead is null, FBHanimator keeps its
        // previous value.
        if (talkHead != null)
        {
            FBHanimator = talkHead.transform.GetComponent<Animator>();
        }
        

        // Without layered heads, or while a Spine head is shown, nothing below runs.
        if (usingLayeredHeads == true && spineHead == false )
        {

			if (headstate == HeadState.front) {
				talkHead.enabled = true;
				if (quarterHead != null) {
					quarterHead.enabled = false;
				}
				if (backHead != null) {
					backHead.enabled = false;
				}

				// Kept so that, when the character is not facing south, frontSprite records the
				// sprite the talk head currently has.
				Sprite cachedFront = talkHead.sprite;

				if (usingFrontHeads == true) {
					CharacterHeading CH = character.GetComponent<CharacterHeading> ();
					// The mood sprite is used only for heading S; other headings hand the talk
					// head back to its Animator.
					if (CH.heading == (int)CharacterHeading.Heading.S) 
					{
						FBHanimator.enabled = false;

						string MoodString = character.GetComponent<TalkStateAnimator>().currentMoodString;

						// A mood string that matches none of these names keeps the previous
						// frontSprite, so a "Neutral" face stays after an unknown mood.
						if(MoodString == "Neutral")
						{
							frontSprite = frontHeads.Neutral;
						}
						if(MoodString == "Thinking")
						{
							frontSprite = frontHeads.Thinking;
						}
						if(MoodString == "Happy")
						{
							frontSprite = frontHeads.Happy;
						}
						if(MoodString == "Excited")
						{
							frontSprite = frontHeads.Excited;
						}
						if(MoodString == "Intrigued")
						{
							frontSprite = frontHeads.Intrigued;
						}
						if(MoodString == "Relieved")
						{
							frontSprite = frontHeads.Relieved;
						}
						if(MoodString == "Sad")
						{
							frontSprite = frontHeads.Sad;
						}
						if(MoodString == "Confused")
						{
							frontSprite = frontHeads.Confused;
						}
						if(MoodString == "Scared")
						{
							frontSprite = frontHeads.Scared;
						}
						if(MoodString == "Suspicious")
						{
							frontSprite = frontHeads.Suspicious;
						}
						if(MoodString == "Angry")
						{
							frontSprite = frontHeads.Angry;
						}
						talkHead.sprite = frontSprite;
					} else {
						FBHanimator.enabled = true;
						frontSprite = cachedFront;
					}
				}
			}
            // The quarter and back states disable the talk head and enable only their own sprite
            // if it exists; the none state changes no renderer.
            if (headstate == HeadState.quarter)
            {
                talkHead.enabled = false;
                if (quarterHead != null)
                {
                    quarterHead.enabled = true;
                }
                if (backHead != null)
                {
                    backHead.enabled = false;
                }
            }
            if (headstate == HeadState.back)
            {
                talkHead.enabled = false;
                if (quarterHead != null)
                {
                    quarterHead.enabled = false;
                }
                if (backHead != null)
                {
                    backHead.enabled = true;
                }
            }
           
        }
    }
}
