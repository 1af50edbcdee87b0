/*
 * Hands a skin name to the CharacterSkinState under a Spine SkeletonAnimation and ends at once;
 * entry and fast-forward do the same.
 */
using UnityEngine;

public class SetAnimationSkinStoryEvent : StoryEvent {

	public Spine.Unity.SkeletonAnimation skeletonAnimation;
	private CharacterSkinState characterSkinState;
	public string skin;

	public override string description
	{
		
		get
		{
			return skeletonAnimation.name + " " + skin;
		}
		
	}
	
	public override void OnEventEnter()
	{
		EndEvent();
	}
	
	public override void OnFastForward()
	{
		EndEvent();
	}

	private void EndEvent()
	{

		characterSkinState = skeletonAnimation.GetComponentInChildren<CharacterSkinState>();

		// If no CharacterSkinState is found, the event still ends with nothing changed.
		if (characterSkinState != null)
		{
			characterSkinState.UpdateSkin(skin);
		}

		manager.EndCurrentEvent(this);
	}

}
