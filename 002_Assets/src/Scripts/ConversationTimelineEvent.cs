using UnityEngine;

/// <summary>
/// A stretch of a conversation timeline: it starts at startTime, lasts duration, and is played by the
/// character of its timeline.
/// </summary>
public abstract class ConversationTimelineEvent : ScriptableObject
{
	[SerializeField]
	float start;

	public float duration;

	public float startTime
	{
		get { return start; }
		set { start = value; }
	}

	public float endTime
	{
		get { return startTime + duration; }
	}

	/// <summary>
	/// Starts the event: the conversation has reached its startTime.
	/// </summary>
	public virtual void Play(Character character)
	{
	}

	public virtual void OnConversationInterupted(string characterName)
	{
	}
}
