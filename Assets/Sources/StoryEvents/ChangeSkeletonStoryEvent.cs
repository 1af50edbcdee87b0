/*
 * Switches a character's Spine skeleton or skin as a one-step story event, then ends at once. If
 * the current data asset already has the requested name, only the skin is swapped. Otherwise
 * SkeletonManager supplies the asset, and the animation is rebuilt with the skin as its starting
 * skin. On either success the new names are recorded on the CharacterSkeletonState that sits
 * beside the SkeletonAnimation.
 */
using UnityEngine;

public class ChangeSkeletonStoryEvent : StoryEvent
{
	public Character character;
	public string	skeletonName;
	public string	skin;
	
	public override string description
	{
		get
		{
			return skeletonName + " | " + skin;
		}
	}
	
	public override void OnEventEnter()
	{
		bool wasChanged = false;
		
		Spine.Unity.SkeletonAnimation skelAnim = character.GetComponentInChildren<Spine.Unity.SkeletonAnimation>();
		
		if(skelAnim != null)
		{
			// if we need a different skeletons' skin
			if(skelAnim.skeletonDataAsset != null && skelAnim.skeletonDataAsset.name == skeletonName)
			{
				// SetSkin is skipped when that skin is already active, but the change still counts
				// as done.
				if(skelAnim.skeleton.skin.Name != skin)
				{
					skelAnim.skeleton.SetSkin(skin);
				}
				
				wasChanged = true;
			}
			// if we're changing to a new skeleton
			else if(SkeletonManager.instance != null)
			{
				Spine.Unity.SkeletonDataAsset skelAsset = SkeletonManager.instance.GetSkeletonData(skeletonName);
				
				if(skelAsset != null)
				{
					skelAnim.skeletonDataAsset = skelAsset;
					skelAnim.initialSkinName = skin;
					// Initialize(true) rebuilds the skeleton from the newly assigned asset, which
					// is how initialSkinName takes effect.
					skelAnim.Initialize(true);
					
					wasChanged = true;
				}
			}
		}
		
		if(wasChanged)
		{
			CharacterSkeletonState cState = skelAnim.GetComponent<CharacterSkeletonState>();
			if(cState != null)
			{
				cState.skeletonName = skeletonName;
				cState.skinName = skin;
			}
		}
		
		manager.EndCurrentEvent(this);
	}
	
	public override void OnFastForward()
	{
	}
}
