/*
 * Tracks the current skin names for Bertram and Gavin and saves them as two separator-joined
 * fields.
 */
using UnityEngine;

public class SkinManager : SerialisationBehaviour
{
	public static SkinManager instance {
		get;
		private set;
	}

	//Currently Stored Skins
	public string BertramSkin;
	public string GavinSkin;

	private string storedBskin;
	private string storedGskin;

	public void updateBertramSkin(string skin)
	{
		// The stored copy, which is what gets saved, changes only when a different skin is given.
		if (skin != BertramSkin)
		{
			BertramSkin = skin;
			storedBskin = BertramSkin;
		}
	}

	public void updateGavinSkin(string skin)
	{
		if (skin != GavinSkin)
		{
			GavinSkin = skin;
			storedGskin = GavinSkin;
		}
	}

	//Loads in the serialised skins and assigns them to the appropriate characters
	protected override void DeserialiseTokens (string[] tokens)
	{
		storedBskin = tokens[0];
		storedGskin = tokens[1];

		BertramSkin = storedBskin;
		GavinSkin = storedGskin;
	}

	public override string GetSerialisedString ()
	{
		// Saves the stored copies; they follow the public fields only through the update methods
		// and DeserialiseTokens.
		string output = storedBskin;
		output += serialisationSeparator;
		output += storedGskin;
		
		return output;
	}

	public override bool IsSingleInstance {
		get {
			return true;
		}
	}
}
