using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs conversations: every timeline's events start at their time, played by the timeline's character; when the
/// last one ends, the conversation ends and the callback runs. A new conversation interrupts the running one: its lines
/// stop and it ends there.
/// </summary>
public class ConversationTimelineManager : MonoBehaviour
{
	public static ConversationTimelineManager instance { get; private set; }

	public event Action onRunConversationStarted;
	public event Action onRunConversationEnded;

	Conversation runningConversation;
	Action runningCallback;

	void Awake()
	{
		instance = this;
	}

	public void RunConversation(Conversation conversation, Action onEnded)
	{
		// An interrupted conversation ends before the new one starts: its lines stop, the ended
		// event fires and its callback runs.
		if (runningConversation != null)
		{
			// The old Run is stopped first so it cannot reach Ended a second time.
			StopAllCoroutines();
			runningConversation.OnConversationInterupted();
			Ended();
		}
		StartCoroutine(Run(conversation, onEnded));
	}

	IEnumerator Run(Conversation conversation, Action onEnded)
	{
		runningConversation = conversation;
		runningCallback = onEnded;
		if (onRunConversationStarted != null)
		{
			onRunConversationStarted();
		}

		var waiting = new List<KeyValuePair<ConversationTimelineEvent, Character>>();
		foreach (ConversationTimeline timeline in conversation.timelines)
		{
			// Each timeline's character is looked up once, when the conversation starts.
			Character character = CharacterManager.instance.GetCharacter(timeline.characterName);
			foreach (ConversationTimelineEvent timelineEvent in timeline.events)
			{
				waiting.Add(new KeyValuePair<ConversationTimelineEvent, Character>(timelineEvent, character));
			}
		}

		float time = 0f;
		while (true)
		{
			// FindAll returns a copy, so removing from waiting inside the loop is allowed. Events
			// due together start in timeline order.
			foreach (var pair in waiting.FindAll(p => p.Key.startTime <= time))
			{
				waiting.Remove(pair);
				pair.Key.Play(pair.Value);
			}

			// This is checked after due events start, so an event at exactly LastTime still plays.
			// With LastTime 0 the conversation ends in the frame it starts.
			if (time >= conversation.LastTime)
			{
				break;
			}
			yield return null;
			// Time advances only after a frame has passed, so events at 0 start at once.
			time += Time.deltaTime;
		}

		Ended();
	}

	void Ended()
	{
		// The callback is taken and the fields cleared before anything runs. A callback that
		// starts a new conversation therefore does not interrupt it.
		Action callback = runningCallback;
		runningConversation = null;
		runningCallback = null;
		if (onRunConversationEnded != null)
		{
			onRunConversationEnded();
		}
		if (callback != null)
		{
			callback();
		}
	}
}
