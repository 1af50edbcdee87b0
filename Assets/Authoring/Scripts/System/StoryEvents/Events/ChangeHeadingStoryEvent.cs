/// <summary>
/// Turns a named character and then ends at once, so the chain advances within the same call. Head
/// applies the heading's integer value; body only calls flipBody. Fast-forward repeats both steps.
/// </summary>
public class ChangeHeadingStoryEvent : StoryEvent
{
	public string characterName = "Bertram";
	public bool head = true;
	public bool body = true;
	public CharacterHeading.Heading heading = CharacterHeading.Heading.E;

	public override string description
	{
		get
		{
			return characterName + " - " + heading.ToString();
		}
	}

	public override void OnEventEnter()
	{
		Character character = CharacterManager.instance.GetCharacter(characterName);

		if (head)
		{
			character.GetComponent<CharacterHeading>().SetHeading((int)heading);
		}

		if (body)
		{
			character.GetComponent<MoveStateAnimator>().flipBody();
		}
		manager.EndCurrentEvent(this);
	}

	public override void OnFastForward () 
	{
		OnEventEnter();
	}
}
