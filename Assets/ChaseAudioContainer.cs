/*
 * Plays one clip of a named category at a transform's position through the "Default" audio pool;
 * the static instance is the last container to wake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The chase's sounds by category: one of the category's clips plays where asked.
/// </summary>
public class ChaseAudioContainer : MonoBehaviour
{
	[Serializable]
	public class Category
	{
		public string name;
		public List<AudioClip> clips = new List<AudioClip>();
		public float volume = 1f;
	}

	public List<Category> categories = new List<Category>();

	public static ChaseAudioContainer instance { get; private set; }

	void Awake()
	{
		instance = this;
	}

	public void PlaySoundFromCategory(string category, Transform at)
	{
		// The first category with that name wins; an unknown name or an empty category plays
		// nothing.
		Category found = categories.Find(c => c.name == category);
		if (found != null && found.clips.Count > 0)
		{
			AudioPool.PlayAudio(found.clips.GetRandom(), at.position, found.volume * NGUITools.soundVolume, 1f, "Default");
		}
	}
}
