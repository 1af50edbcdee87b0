/*
 * Story event that switches a character between its Spine head and a Unity head by calling hide or
 * show on the head swap's front/back head. It records which head is in use in usingUnityHead, then
 * ends.
 */
using UnityEngine;

public class SpineHeadSwapStoryEvent : StoryEvent
{
    public enum HeadState{
        SpineHead,
        UnityHead
    }
    public SpineEventHeadSwap headSwap;
    public HeadState headState;

	public override string description
	{
        get
        {
            return headSwap.transform.name + " " + headState;
        }
    }

	public override void OnEventEnter()
	{
        if(headState == HeadState.UnityHead){
            
            // The string names the caller: a manager called Intro at index 3 gives "Intro 3 for "
            // followed by the head swap's name and a space.
            headSwap.frontBackHead.hideSpineHead(manager.name + " " + manager.currentIndex + " for "+ headSwap.name + " ");
            
            headSwap.usingUnityHead = true;
        }
        if(headState == HeadState.SpineHead){
            headSwap.frontBackHead.showSpineHead(manager.name + " " + manager.currentIndex  + " for "+ headSwap.name + " ");
            headSwap.usingUnityHead = false;
        }
		manager.EndCurrentEvent(this);
	}

    public override void OnFastForward () {
        OnEventEnter();
    }
}
