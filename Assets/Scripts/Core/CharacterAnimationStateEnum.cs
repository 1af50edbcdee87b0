/// <summary>
/// The states a character's animation is in (CharacterAnimationController).
/// </summary>
public enum CharacterAnimationState
{
	Idle,
	Walking,
	Running,
	Talking
}
