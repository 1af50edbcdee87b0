using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Voice clips by the localisation key of the sentence they speak.
/// </summary>
public class DialogueAudioMappingContainer : ScriptableObject
{
	[Serializable]
	public class Mapping
	{
		public string localisationKey;
		public AudioClip clip;
	}

	public List<Mapping> mappings = new List<Mapping>();

	public bool HasLocalisationKey(string localisationKey)
	{
		return mappings.Exists(m => m.localisationKey == localisationKey);
	}

	/// <summary>
	/// Returns the clip of the first mapping with the key, or null when none matches. Later
	/// duplicates are never returned.
	/// </summary>
	public AudioClip GetClip(string localisationKey)
	{
		Mapping mapping = mappings.Find(m => m.localisationKey == localisationKey);
		return mapping != null ? mapping.clip : null;
	}
}
