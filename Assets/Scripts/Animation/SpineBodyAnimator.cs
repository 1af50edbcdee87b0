using UnityEngine;
using Spine.Unity;

/// <summary>
/// Plays a character's body animations on its Spine skeleton. Tracks: 0 body, 1 legs or carrying, 2 torso,
/// 3 eyebrows, 4 pupils. The lasting pose (the cached animation) is saved and taken up again on load.
/// </summary>
public class SpineBodyAnimator : SerialisationBehaviour
{
	/// <summary>
	/// Must be set before animateCharacter is called. Awake fills it from this GameObject when it
	/// is left empty.
	/// </summary>
	public SkeletonAnimation skeletonAnim;

	string cachedAnim = string.Empty;
	bool cachedLoop;

	void Awake()
	{
		if (skeletonAnim == null)
		{
			skeletonAnim = GetComponent<SkeletonAnimation>();
		}
	}

	public override void Start()
	{
		base.Start();
		// An empty name means no pose was recorded or loaded, so the skeleton keeps the pose it
		// starts with.
		if (cachedAnim.Length > 0)
		{
			animateCharacter(0, cachedAnim, cachedLoop);
		}
	}

	/// <summary>
	/// Records the pose the body keeps (saved with the level).
	/// </summary>
	public void UpdateCachedAnim(string anim, bool loop)
	{
		cachedAnim = anim;
		cachedLoop = loop;
	}

	public override bool IsSingleInstance
	{
		get { return false; }
	}

	protected override void DeserialiseTokens(string[] tokens)
	{
		// Tokens arrive in the order GetSerialisedString writes them: the animation name, then the
		// loop flag.
		cachedAnim = tokens[0];
		cachedLoop = SerialisationUtility.DeserialiseBool(tokens[1]);
	}

	public override string GetSerialisedString()
	{
		return cachedAnim + serialisationSeparator + SerialisationUtility.Serialise(cachedLoop);
	}

	/// <summary>
	/// Plays the animation on the track; a name the skeleton has no animation for (such as a mood) is skipped.
	/// </summary>
	public void animateCharacter(int track, string anim, bool loop)
	{
		// The state is null until the skeleton is built. A name the skeleton lacks is dropped here
		// rather than handed to SetAnimation.
		if (skeletonAnim.state == null || skeletonAnim.skeleton.data.FindAnimation(anim) == null)
		{
			return;
		}
		skeletonAnim.state.SetAnimation(track, anim, loop);
	}
}
