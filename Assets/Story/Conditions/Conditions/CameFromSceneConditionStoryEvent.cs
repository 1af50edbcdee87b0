/*
 * Ends the event only if the scene message names the wanted scene, and the wanted door too when
 * specificDoor is set.
 */
using UnityEngine;

public class CameFromSceneConditionStoryEvent : StoryEvent {

	public string sceneName;

	public bool specificDoor;
	public string doorName;

	bool doneCheck;

	public override string description {
		get {
			if (!specificDoor){
				return sceneName;
			}
			else {
				return string.Format("From {0} through door {1}", sceneName, doorName);
			}
		}
	}

	public override bool hasExitCondition {
		get {
			return true;
		}
	}

	public override void OnEventEnter()
	{
        // The check runs only once per instance. If it fails, the event waits until fast-forward
        // ends it.
        if (!doneCheck){
            doneCheck = true;
            var message = CameFromSceneMessage.GetMessage();
            // A null message means the condition does not pass.
            if(message!=null){
                if (message.sceneName == sceneName){
                    if (!specificDoor){
                        manager.EndCurrentEvent(this);
                    }
                    else if(message.previousDoorName == doorName) {
                        manager.EndCurrentEvent (this);
                    }
                }
            }
        }
	}
		
	public override void OnFastForward()
	{
		manager.EndCurrentEvent (this);
	}
}
