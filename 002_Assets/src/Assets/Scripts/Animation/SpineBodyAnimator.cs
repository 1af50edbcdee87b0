using UnityEngine;
using Spine.Unity;

/// <summary>
/// Plays a character's body animations on its Spine skeleton. Tracks: 0 body, 1 legs or carrying, 2 torso,
/// 3 eyebrows, 4 pupils.
/// </summary>
public class SpineBodyAnimator : MonoBehaviour
{
	public SkeletonAnimation skeletonAnim;

	void Awake()
	{
		if (skeletonAnim == null)
		{
			skeletonAnim = GetComponent<SkeletonAnimation>();
		}
	}

	/// <summary>
	/// Plays the animation on the track; a name the skeleton has no animation for (such as a mood) is skipped.
	/// </summary>
	public void animateCharacter(int track, string anim, bool loop)
	{
		if (skeletonAnim.state == null || skeletonAnim.skeleton.data.FindAnimation(anim) == null)
		{
			return;
		}
		skeletonAnim.state.SetAnimation(track, anim, loop);
	}
}
