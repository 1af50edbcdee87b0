/// <summary>
/// The mood a sentence is said in. The names are data: animator states ("Passive" + mood + "_E"/"_W"),
/// lip-sync moods and Spine animations. Body: no lip-sync.
/// </summary>
public enum DialogueMood
{
	/// <summary>
	/// Sentences store the index and the animators use the names, so reordering or renaming breaks
	/// existing data.
	/// </summary>
	Neutral,
	Thinking,
	Happy,
	Excited,
	Intrigued,
	Relieved,
	Sad,
	Confused,
	Scared,
	Suspicious,
	Angry,
	Body
}
