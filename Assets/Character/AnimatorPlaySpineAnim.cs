/*
 * Starts Spine animations on track 0 of a SpineBodyAnimator, taking clip names and loop flags from
 * the SpineAnimations table, looked up by name in DoSpineAnimation or by index from an
 * AnimationEvent in PlaySpineAnimator.
 */
using UnityEngine;
using System.Linq;

public class AnimatorPlaySpineAnim : MonoBehaviour {

    [System.Serializable]
    public class AnimToPlay
    {
        public string AnimName;
        public bool loop;
    }
    public SpineBodyAnimator spineAnimator;
    public AnimToPlay[] SpineAnimations;
    private bool loopAnim;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void DoSpineAnimation(string anim)
    {
        // Only the first entry with a matching name is used; with no match nothing plays.
        AnimToPlay currentAnim = SpineAnimations.FirstOrDefault(i => i.AnimName == anim);
        if (currentAnim != null)
        {
            string animName = currentAnim.AnimName;
            bool loop = currentAnim.loop;
            spineAnimator.animateCharacter(0, animName, loop);
        }
    }

    public void PlaySpineAnimator(AnimationEvent playSpine)
    {
        string AnimatorString = playSpine.stringParameter;
        int AnimIndex = playSpine.intParameter;
        float playLoop = playSpine.floatParameter;
        SpineBodyAnimator animator = GameObject.Find(AnimatorString).GetComponent<SpineBodyAnimator>();
        // A float parameter of 0 or 1 sets the loop flag; any other value leaves loopAnim as it
        // was after the previous call.
        if (playLoop == 0)
        {
            loopAnim = false;
        }
        if (playLoop == 1)
        {
            loopAnim = true;
        }

        // intParameter indexes SpineAnimations on this same object, so 2 picks the third entry.
        string animName = GetComponent<AnimatorPlaySpineAnim>().SpineAnimations[AnimIndex].AnimName;
        animator.animateCharacter(0, animName, loopAnim);
    }
}
