/*
 * Interaction for picking up a character as an inventory item. A tap selects the item keyed by
 * gavinItemKey, turns that character and Bertram to face each other, and plays a random select
 * line. On deselection the character goes idle and plays a random deny line, unless
 * RunDialogueOnDeselect was cleared first; the flag then resets to true.
 */
using System;
using UnityEngine;

public class SelectGavinInteraction : Interaction {

	public CharacterDialogueContainer dialogueContainer;
	Character gavin;
	Character bertram;
	int selectcounter;
	int denyCounter;
	public int gavinSelectResponseCount = 3;

	public string gavinItemKey = "Gavin";
	public string bertramCharacterName = "Bertram";
	public string selectCategoryName = "SelectResponses";
	public string denyCategoryName = "DenyResponses";

	public delegate void GavinDeselected();
	public event GavinDeselected deselectedGavin;

	public bool RunDialogueOnDeselect { get; set; }

	public static SelectGavinInteraction gavinInstance { get; private set; }
    public static SelectGavinInteraction robotInstance { get; private set; }

	/// <summary>
	/// Only the keys Gavin and Robot register a static instance, and a later instance with the same
	/// key replaces the earlier one.
	/// </summary>
	void Awake()
	{
        if (gavinItemKey == "Gavin")
		gavinInstance = this;
        else if (gavinItemKey == "Robot")
            robotInstance = this;
        else
            Debug.LogError("SelectGavinInteraction is being used with an unknown item. This is likely to result in undesired behaviour.");

		RunDialogueOnDeselect = true;
	}

	void OnDestroy()
	{
        if (gavinItemKey == "Gavin")
            gavinInstance = null;
        else if (gavinItemKey == "Robot")
            robotInstance = null;
	}

	protected override void Start () {
		base.Start();
		// Counters start at a random value from 0 to 999, since the int overload of Range excludes
		// its upper bound.
		selectcounter = UnityEngine.Random.Range(0,1000);
		denyCounter = UnityEngine.Random.Range(0, 1000);
		gavin = CharacterManager.instance.GetCharacter(gavinItemKey);
		bertram = CharacterManager.instance.GetCharacter(bertramCharacterName);
		// Subscribing in Start needs InventoryManager.instance to have been set by the manager's
		// Awake.
		InventoryManager.instance.OnItemDeselected += OnItemDeselected;
	}

	protected override void DoInteraction ()
	{
		InventoryManager.instance.SelectItem(gavinItemKey);
		base.DoInteraction ();

		// The vector to Bertram sets the character's heading and its negation sets Bertram's, so
		// the two face each other.
		Vector2 vecToBertram = bertram.transform.GetPosition2D() - gavin.transform.GetPosition2D();
		gavin.characterHeading.SetHeading(UVector2.GetHeading(vecToBertram));
		gavin.characterHeading.flipBody();

		bertram.characterHeading.SetHeading(UVector2.GetHeading(-vecToBertram));
		bertram.characterHeading.flipBody();

		DialogueManager.instance.DialogueNotPausingGame = true;

		if (dialogueContainer != null)
		{
			dialogueContainer.RunRandomDialogue(selectCategoryName);
			selectcounter++;
		}
	}

	void OnItemDeselected(InventoryItem item)
	{
		if (item.nameLocalisationKey == gavinItemKey)
		{
			if (gavin.animationController != null)
			{
				gavin.animationController.ChangeState(CharacterAnimationState.Idle);
			}

			if (RunDialogueOnDeselect)
			{
				RunDenyDialogue();
			}

			// Cleared after any deny line has been started; selection and RunDenyDialogue set it
			// to true.
			DialogueManager.instance.DialogueNotPausingGame = false;
			
			RunDialogueOnDeselect = true;

			if (deselectedGavin != null)
			{
				deselectedGavin();
			}
		}
	}

	void RunDenyDialogue()
	{
		DialogueManager.instance.DialogueNotPausingGame = true;
		if (dialogueContainer != null)
		{
			dialogueContainer.RunRandomDialogue(denyCategoryName);
			denyCounter++;
		}
	}

	protected override void DoInteractionAfterActivated()
	{
		DoInteraction();
	}
}
