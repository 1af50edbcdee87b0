// The three ingredient colours; PotionManager saves them as 0, 1 and 2.
public enum EPotionColour
{
	/// <summary>
	/// Saves hold these numbers, so renumbering breaks loading existing saves.
	/// </summary>
	Red = 0,
	Green = 1,
	Yellow = 2
}
