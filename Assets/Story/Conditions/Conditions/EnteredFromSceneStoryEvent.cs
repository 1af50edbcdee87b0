/*
 * Exit condition that ends when a character appears in the scene and the scene message shows the
 * wanted previous scene, and also the wanted door when specificDoor is set. The message is read on
 * entry and read again each update while it is null.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnteredFromSceneStoryEvent : StoryEvent {

	public string previousScene;
	public bool specificDoor;
	public string specificDoorName;

	CameFromSceneMessage message;

	public override string description {
		get {
			string specificDoorString = specificDoor? " via "+specificDoorName: string.Empty;
			return previousScene+specificDoorString;
		}
	}

	public override bool hasExitCondition {
		get {
			return true;
		}
	}

	public override void OnEventEnter()
	{
		message = CameFromSceneMessage.GetMessage();
		// Removing before adding keeps a single subscription if the event is entered more than
		// once.
		CharacterManager.instance.characterAppearInScene -= CheckForConditions;
		CharacterManager.instance.characterAppearInScene += CheckForConditions;
	}

	public override void OnEventUpdate ()
	{
		if(message==null){
			message = CameFromSceneMessage.GetMessage();
		}
	}

	/// <summary>
	/// Expects message to be non-null by the time a character appears.
	/// </summary>
	public void CheckForConditions (){
		if (message.sceneName == previousScene) {
			if (!specificDoor) {
				CharacterManager.instance.characterAppearInScene -= CheckForConditions;
				manager.EndCurrentEvent(this);
			}
			else if (message.previousDoorName == specificDoorName) {
				CharacterManager.instance.characterAppearInScene -= CheckForConditions;
				manager.EndCurrentEvent(this);
			}
		}
	}
		
	public override void OnFastForward()
	{
		CharacterManager.instance.characterAppearInScene -= CheckForConditions;
		manager.EndCurrentEvent (this);
	}
}
