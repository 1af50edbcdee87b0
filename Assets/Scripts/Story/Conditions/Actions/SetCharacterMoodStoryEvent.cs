/*
 * Applies a dialogue mood to a named character after putting it in the talking state. The head
 * mood is set on the talk animator. The body mood goes through the random idle animator or a Spine
 * animation. An eyebrow animation is optional. The event ends in the same call.
 */
using UnityEngine;

public class SetCharacterMoodStoryEvent : StoryEvent {

	public string charactername = "Gavin";
	public DialogueMood mood;
	public bool head=true;
	public bool body=false;
	bool eyebrows=false;

	public override void OnEventEnter()
	{
		Character character = CharacterManager.instance.GetCharacter(charactername);
		CharacterAnimationController animationController = character.animationController;

		animationController.ChangeState(CharacterAnimationState.Talking);
		if(head){
			animationController.GetComponent<TalkStateAnimator>().SetMood(mood);
		}

		if(body){
			// A character using random idles takes the mood as an idle body mood. Any other
			// character plays it directly as a looping Spine animation on track 0.
			if (character.GetComponent<IdleStateAnimator>().usingRandomIdle){
                character.GetComponent<IdleStateAnimator>().SetBodyMood(mood.ToString());
                Debug.Log(charactername + " set to random idle mood via SetCharacterMoodEvent " + this.name);
            }
            else{
                character.GetComponentInChildren<SpineBodyAnimator>().animateCharacter(0,mood.ToString(),true);
            }
            
            Debug.Log(charactername + " changed body mood via " + this.name);
		}

		if(eyebrows){
			character.GetComponentInChildren<SpineBodyAnimator>().animateCharacter(4,"eyebrows"+mood.ToString(),true);
		}

		manager.EndCurrentEvent (this);
	}

	public override string description {
		get {
			return charactername + " " + mood.ToString();
		}
	}

	public override void OnFastForward()
	{
		OnEventEnter ();
	}

}
