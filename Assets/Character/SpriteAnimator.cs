using System;
using UnityEngine;

/// <summary>
/// Plays a clip on its Animator for a while: from a start time, for a duration, looping or not; the callback runs
/// once when the duration is up. PlaybackTime is how far it has played, kept when it stops.
/// </summary>
[RequireComponent(typeof(Animator))]
public class SpriteAnimator : MonoBehaviour
{
	Action onEnded;
	float remaining;
	bool loop;
	bool playing;

	public float PlaybackTime { get; private set; }

	public void Play(string clip, float duration, bool loop, float startTime, Action onEnded = null)
	{
		Animator animator = GetComponent<Animator>();
		AnimationClip animation = null;
		if (animator.runtimeAnimatorController != null)
		{
			animation = Array.Find(animator.runtimeAnimatorController.animationClips, c => c.name == clip);
		}
		animator.enabled = true;
		// Animator.Play takes normalised time, so startTime 1.5 on a 3 s clip starts at 0.5. An
		// unknown clip, or one with zero length, starts at 0.
		animator.Play(clip, -1, animation != null && animation.length > 0f ? startTime / animation.length : 0f);

		this.onEnded = onEnded;
		this.loop = loop;
		// The duration is independent of clip length.
		remaining = duration;
		PlaybackTime = startTime;
		playing = true;
	}

	public void Stop()
	{
		playing = false;
		onEnded = null;
		// Disabling freezes the animator where it is, and PlaybackTime keeps its value.
		GetComponent<Animator>().enabled = false;
	}

	void Update()
	{
		if (!playing)
		{
			return;
		}

		PlaybackTime += Time.deltaTime;
		remaining -= Time.deltaTime;
		if (remaining > 0f)
		{
			return;
		}

		// A looping clip keeps playing and counting past the duration, but the callback still runs
		// only once.
		if (!loop)
		{
			playing = false;
			GetComponent<Animator>().enabled = false;
		}
		Action ended = onEnded;
		// This is cleared before invoking, so a Play called from inside the callback keeps its new
		// callback.
		onEnded = null;
		if (ended != null)
		{
			ended();
		}
	}
}
