/*
 * Switches a character into or out of a pulling walk. PullBegin mirrors the Spine skeleton on X
 * and swaps in the "pull" walk. PullEnd unmirrors it and restores the default walk names.
 */
using UnityEngine;

public class MakeCharacterPullStoryEvent : StoryEvent {

	
	private string modifierString="pull";
	public MoveStateAnimator Character;
	private Spine.Skeleton Sk;

	public PullState pullState;
	
   

    // Use this for initialization
    void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}


	public override void OnEventEnter()
	
	{
		// With no character assigned nothing changes, but the event still ends.
		if(Character!=null){
			Sk = Character.GetComponentInChildren<Spine.Unity.SkeletonAnimation>().skeleton;
			
			if(pullState == PullState.PullBegin){
				Sk.flipX = true;
				Character.setNewWalk(modifierString);
			}

			if(pullState == PullState.PullEnd){
				Sk.flipX = false;
				Character.ResetWalkNames();
			}
		}
		
		OnEventEnd();
	}

	public void OnEventEnd()
	{
		manager.EndCurrentEvent(this);
	}

	public override void OnFastForward()
	{
		OnEventEnter ();
	}
	
	public enum PullState
	{
		PullBegin, PullEnd
	}
}
