using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lines a character says: each sentence a localisation key, the mood it is said in and how long it shows.
/// </summary>
public class Dialogue : ScriptableObject
{
	[Serializable]
	public class Sentence
	{
		/// <summary>
		/// Sentences with a null or empty key are passed over by DialogueManager without waiting.
		/// </summary>
		public string localisationKey;
		public DialogueMood mood;
		/// <summary>
		/// Seconds.
		/// </summary>
		public float duration;
	}

	public List<Sentence> sentences = new List<Sentence>();
}
