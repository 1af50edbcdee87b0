/*
 * Base class for the per-state character animators that CharacterAnimationController switches
 * between. Awake caches the controller and heading components and looks up the child named by the
 * subclass's GetSpritePath, taking its Animator and SpriteRenderer when that child exists.
 * Subclasses supply the path and the enter, update and exit hooks.
 */
using UnityEngine;

public abstract class CharacterStateAnimator : MonoBehaviour
{
	protected const string animStateName = "animState";

	protected Animator spriteAnimator;
	protected SpriteRenderer spriteRenderer;
	protected CharacterHeading characterHeading;
	protected CharacterAnimationController animationController;
	
	protected Transform spriteTransform;

	protected string currentAnimationStateName;

	protected CharacterStateAnimator ()
	{
	}

	protected abstract string GetSpritePath ();
	public abstract void OnStateEnter ();
	public abstract void OnStateUpdate ();
	public abstract void OnStateExit ();
	
	public virtual  void Awake ()
	{
		animationController = GetComponent <CharacterAnimationController> ();
		
		// Find the correct sprite path to be handled.
		string spritePath = GetSpritePath ();
		characterHeading = GetComponent <CharacterHeading> ();

		// Both sprite fields stay null when no child has this name.
		spriteTransform = transform.Find (spritePath);
		
		if (spriteTransform != null) {
			spriteAnimator = spriteTransform.GetComponent <Animator> ();
			spriteRenderer = spriteTransform.GetComponent <SpriteRenderer> ();

		}
	}
	
	public void Disable() 
	{
	}

	public void Enable() 
	{
	}

	public string GetCurrentAnimationStateName()
	{
		return currentAnimationStateName;
	}

}
