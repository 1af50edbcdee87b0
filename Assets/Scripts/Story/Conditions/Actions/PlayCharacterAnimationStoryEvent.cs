/*
 * Plays a clip through a separate SpriteAnimator in place of a character. The character is hidden,
 * teleported back to its own spot or to a set destination, and shown again when the clip ends. The
 * story event ends when the teleport action reports done, or at once with finishImmediadly, and
 * the clip can run on after that. Progress is saved as a playing flag and a start time so a load
 * can resume it.
 */
using UnityEngine;

public class PlayCharacterAnimationStoryEvent : StoryEvent {

	public string characterName = "Bertram";
	public float duration = 3.0f;

	public bool finishImmediadly;

	public bool useSpine;

	private SpriteStateHandler headSprite;
	private MeshStateHandler bodyRenderer;

	public SpriteAnimator spriteAnimator;
	public AnimationClip clipToPlay;
	public bool loop;

	public bool teleportCharacterAfter;
	public Vector2 teleportDestination;
	private Vector2 cachedPosition;

	private Character character;

	private float startTime;
	private bool playing;
	
	public override string description {
		get {
            return characterName + " " + clipToPlay.name;
		}
    }

	public override void OnEventEnter(){

		var character = CharacterManager.instance.GetCharacter(characterName);
		// Taken before hiding so the no-teleport case puts the character back exactly where it
		// stood.
		cachedPosition = new Vector2(character.transform.position.x, character.transform.position.y);

        character.SetActive(false);
		playing = true;

		if (!teleportCharacterAfter){
			var teleportAction = new TeleportCharacterAction(character, cachedPosition);
			teleportAction.onDoneEvent += AfterTeleport;
			character.stateMachine.RunAction(teleportAction);
		}



		if (teleportCharacterAfter){
			var teleportAction = new TeleportCharacterAction(character, teleportDestination);
			teleportAction.onDoneEvent += AfterTeleport;
			character.stateMachine.RunAction(teleportAction);
		}


		if (useSpine){
			headSprite = spriteAnimator.GetComponentInChildren<SpriteStateHandler>();
			bodyRenderer = spriteAnimator.GetComponentInChildren<MeshStateHandler>();
			headSprite.SetState(true);
			bodyRenderer.SetState(true);
		}

		if (!useSpine){
			spriteAnimator.GetComponent<SpriteStateHandler>().SetState(true);
		}

		// startTime is zero on a fresh run and the saved playback time after a load, so the clip
		// resumes from that point.
		spriteAnimator.Play(clipToPlay.name, duration, loop, startTime, OnAnimationEnded);

		if (finishImmediadly){
			manager.EndCurrentEvent(this);
		}
	}
	
    public override void OnRewind()
    {
        playing = false;
        startTime = 0.0f;
    }

    public override string GetSerialisedString()
    {
        string serialisedValues = SerialisationUtility.Serialise(playing);
        serialisedValues += '%';
        // Reads the animator's current playback time so the saved value shows how far the clip had
        // got.
        startTime = spriteAnimator.PlaybackTime;
        serialisedValues += SerialisationUtility.Serialise(startTime);
        return serialisedValues;
    }

    public override void DeserialiseTokens(string[] tokens)
    {
        playing = SerialisationUtility.DeserialiseBool(tokens[0]);
        startTime = SerialisationUtility.DeserialiseFloat(tokens[1]);
        // tokens[0] holds the playing flag and tokens[1] the start time, in the order
        // GetSerialisedString writes them. Only events that finish immediately are restarted here,
        // resuming from the loaded time.
        if (playing && this.finishImmediadly)
        {
            OnEventEnter();
        }
    }

	private void OnAnimationEnded()
	{
		if (useSpine){
			headSprite.SetState(false);
			bodyRenderer.SetState(false);
		}

		if (!useSpine){
			spriteAnimator.GetComponent<SpriteStateHandler>().SetState(false);
		}

		// Looked up again by name because OnEventEnter keeps the character in a local variable.
		character = CharacterManager.instance.GetCharacter(characterName);
		character.SetActive(true);

        playing = false;
	}

	private void AfterTeleport()
	{
		manager.EndCurrentEvent(this);
    }
}
