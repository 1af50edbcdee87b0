/*
 * Turns a character to face a target by comparing their x positions. It can set the head heading,
 * flip the body, and give the target the mirror turn when the target is itself a Character. The
 * event ends in the same call. Fast-forward simply replays it, since the result depends only on
 * the current positions.
 */
using UnityEngine;

public class FaceTargetStoryEvent : StoryEvent {

	public Character character;
	public Transform target;
	public bool head;
	public bool body;
	public bool faceEachother;
	private string targetName;

	public override string description {
		get {
			// A Character target is named by its object name; any other transform is described by
			// its x,y position, e.g. (3.0, -1.5).
			targetName = target.GetComponent<Character>() ? target.name : new Vector2(target.position.x, target.position.y).ToString();
			if (faceEachother){
				return character.name + " and " + targetName + " look at eachother";
			}
			return character.name + " look at " + targetName;
		}
	}

	public override void OnEventEnter()
	{
		// When the character is right of the target, its head turns west. When both have equal x,
		// neither branch runs and nothing turns.
		if(character.transform.position.x > target.transform.position.x){
			if (head){
				character.GetComponent<CharacterHeading>().SetHeading((int)CharacterHeading.Heading.W);
			}
			if (body && character.GetComponent<CharacterHeading>().horizontalHeading==CharacterHeading.HorizontalHeading.Left){
				character.GetComponent<MoveStateAnimator>().flipBody();
			}
		}
		if(character.transform.position.x < target.transform.position.x){
			if (head){
				character.GetComponent<CharacterHeading>().SetHeading((int)CharacterHeading.Heading.E);
			}
			if (body && character.GetComponent<CharacterHeading>().horizontalHeading==CharacterHeading.HorizontalHeading.Right){
				character.GetComponent<MoveStateAnimator>().flipBody();
			}
		}
		// The target gets the opposite heading to the character's. This only happens when it has a
		// Character component, since a plain transform has no heading to set.
		if (faceEachother && target.GetComponent<Character>()){
			if(character.transform.position.x > target.transform.position.x){
				if (head){
					target.GetComponent<CharacterHeading>().SetHeading((int)CharacterHeading.Heading.E);
				}
				if (body && target.GetComponent<CharacterHeading>().horizontalHeading==CharacterHeading.HorizontalHeading.Left){
					target.GetComponent<MoveStateAnimator>().flipBody();
				}
			}
			if(character.transform.position.x < target.transform.position.x){
				if (head){
					target.GetComponent<CharacterHeading>().SetHeading((int)CharacterHeading.Heading.W);
				}
				if (body && target.GetComponent<CharacterHeading>().horizontalHeading==CharacterHeading.HorizontalHeading.Right){
					target.GetComponent<MoveStateAnimator>().flipBody();
				}
			}
		}
		manager.EndCurrentEvent(this);
	}

	public override void OnFastForward()
	{
		OnEventEnter ();
	}

}
