/*
 * Tracks ingredients dropped into a potion basin as six colour-and-heat slots, checks them against
 * a list of recipes, and awards a recipe's token when one matches exactly. Story events call
 * ToggleBunsenPart, ToggleCatalystPart and AddPotionPart; an added unit lands in the slot whose
 * heat equals that colour's burner state, and adding a unit or toggling the catalyst re-runs the
 * recipe check. A match, or reaching maxPotionSize units, resets all slots to zero and removes the
 * debug sprites that show one stacked indicator per unit. Burner heat, catalyst and slot contents
 * are written to and read from a separator-joined string.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Unit of a basin slot or recipe entry: colour, heat and count.
/// </summary>
[Serializable]
public struct PotionIngredient
{
	public PotionIngredient(EPotionColour potionColour, bool hot, Color debugColour, int amount = 1)
	{
		this.potionColour = potionColour;
		this.hot = hot;
		this.amount = amount;
		this.debugColour = debugColour;
	}

	public EPotionColour potionColour;

	// true = hot if false = cold
	public bool hot;

	public int amount;

	// Used for debug purposes
	public Color debugColour;
}

public class PotionManager : SerialisationBehaviour
{
	public List<PotionIngredient> ingredientCurrent;
	
	public List<PotionRecipe> recipeList;

	/// <summary>
	/// Only the hot flag of these is used, holding each burner's heat.
	/// </summary>
	PotionIngredient bunsenActiveGreen;
	PotionIngredient bunsenActiveYellow;
	PotionIngredient bunsenActiveRed;

	/// <summary>
	/// Reaching this many total units without a recipe match empties the table.
	/// </summary>
	public int maxPotionSize;

	public bool toggleCatalyst;

	public bool showDebugIndicators;

	// For Debug purposes
	public SpriteRenderer debugSpritePrototype;

	private List<SpriteRenderer> debugSpriteIndicator;

	public void ClearPotionDebug()
	{
		// clear old indicators
		if (debugSpriteIndicator != null && debugSpriteIndicator.Count > 0)
		{
			for (int i=debugSpriteIndicator.Count-1; i>-1; i--)
			{
				Destroy(debugSpriteIndicator[i].gameObject);
				debugSpriteIndicator.RemoveAt(i);
			}
		}
	}

	public void GeneratePotionDebug()
	{
		// clear old indicators
		ClearPotionDebug();

		debugSpriteIndicator = new List<SpriteRenderer>();

		// Generate new indicators if needed
		int index = 0;
		if (showDebugIndicators && debugSpritePrototype != null)
		{
			for(int i = 0; i < ingredientCurrent.Count; i++)
			{
				for(int j = 0; j < ingredientCurrent[i].amount; j++)
				{
					// Each unit sits 0.3 higher than the last; e.g. amounts 2 and 1 give offsets
					// 0, 0.3 and 0.6.
					GameObject tempSprite = (GameObject) Instantiate(debugSpritePrototype.gameObject, debugSpritePrototype.transform.position + new Vector3(0,index * 0.3f,-0.1f), Quaternion.identity);
					tempSprite.transform.SetParent(gameObject.transform);
					tempSprite.GetComponent<SpriteRenderer>().color = ingredientCurrent[i].debugColour;
					tempSprite.GetComponent<SpriteRenderer>().enabled = true;
					debugSpriteIndicator.Add(tempSprite.GetComponent<SpriteRenderer>());
					++index;
				}
			}
		}
	}

	public bool GreenBurner   {get {return bunsenActiveGreen.hot; }}
	public bool RedBurner     {get {return bunsenActiveRed.hot; }}
	public bool YellowBurner  {get {return bunsenActiveYellow.hot; }}

	public override bool IsSingleInstance
	{
		get	{	return false; }
	}

	/// <summary>
	/// Re-runs the recipe check because the catalyst state is part of every match.
	/// </summary>
	public void ToggleCatalystPart()
	{
		toggleCatalyst = !toggleCatalyst;
		GeneratePotion(); //Recheck potion recipes
	}

	/// <summary>
	/// Unlike the catalyst, flipping a burner doesn't re-check recipes; it changes which slot later
	/// additions go to. Other colours are ignored.
	/// </summary>
	public void ToggleBunsenPart(EPotionColour potionColour)
	{
		switch(potionColour)
		{
		case EPotionColour.Red: //Red
			bunsenActiveRed.hot = !bunsenActiveRed.hot;
			break;
		case EPotionColour.Green: //Green
			bunsenActiveGreen.hot = !bunsenActiveGreen.hot;
			break;
		case EPotionColour.Yellow: //Yellow
			bunsenActiveYellow.hot = !bunsenActiveYellow.hot;
			break;
		default:break;
		}
	}

	public void AddPotionPart(EPotionColour potionColour)
	{
		// ResetPotionTable creates one slot per colour and heat pair for this search to hit.
		int addIndex = ingredientCurrent.FindIndex( (PotionIngredient recipeIngredient) => 
		{ 
			return recipeIngredient.potionColour == potionColour && GetBunsenHeatState(potionColour) == recipeIngredient.hot; 
		});

		// Error finding index
		if(addIndex == -1)
		{
			Debug.Log("Error obtaining ingredient Index");
			return;
		}

		// The list hands back a struct copy, so it is changed and then stored back.
		PotionIngredient temp = ingredientCurrent[addIndex];
		temp.amount += 1;
		ingredientCurrent[addIndex] = temp;

		Debug.Log("Added: " + ingredientCurrent[addIndex].potionColour.ToString() + " " + (ingredientCurrent[addIndex].hot ? "Hot" : "Cold"));

		// A recipe match resets every slot to zero here, so no indicator is added below.
		GeneratePotion();

		// Generate a new indicator if needed
		if(GetTotalCurrentPotionAmount() > 0 && showDebugIndicators)
		{
			GameObject tempSprite = (GameObject) Instantiate(debugSpritePrototype.gameObject, debugSpritePrototype.transform.position + new Vector3(0, debugSpriteIndicator.Count * 0.3f,-0.1f), Quaternion.identity);
			tempSprite.transform.SetParent(gameObject.transform);
			tempSprite.GetComponent<SpriteRenderer>().enabled = true;
			debugSpriteIndicator.Add(tempSprite.GetComponent<SpriteRenderer>());
			debugSpriteIndicator[debugSpriteIndicator.Count-1].color = ingredientCurrent[addIndex].debugColour;
		}

		// E.g. with maxPotionSize 4, a fourth unit that matched no recipe clears all slots and
		// indicators.
		if(GetTotalCurrentPotionAmount() >= maxPotionSize)
		{
			ResetPotionTable();
			// destroy old indicators
			ClearPotionDebug();
		}
	}

	private int GetTotalCurrentPotionAmount()
	{
		int totalIngredients = 0;

		for(int i = 0; i < ingredientCurrent.Count; i++)
		{
			totalIngredients += ingredientCurrent[i].amount;
		}
		return totalIngredients;
	}

	public bool GetBunsenHeatState(EPotionColour potionColour)
	{
		switch(potionColour)
		{
		case EPotionColour.Red: //Red
			return bunsenActiveRed.hot;
		case EPotionColour.Green: //Green
			return bunsenActiveGreen.hot;
		case EPotionColour.Yellow: //Yellow
			return bunsenActiveYellow.hot;
		default:return false;
		}
	}

	private void LogPotionAmount()
	{
		Debug.Log("CURRENT POTION COMBINATION");

		for(int i = 0; i < ingredientCurrent.Count; i++)
		{
			Debug.Log(
				"Ingredient: " + ingredientCurrent[i].potionColour.ToString() +
				" Tempreture: " + ingredientCurrent[i].hot +
				" Amount: " + ingredientCurrent[i].amount
				);
		}
		Debug.Log("END POTION COMBINATION");
	}

	/// <summary>
	/// Six zero-unit slots, cold then hot for red, green and yellow; the hot ones get darker debug
	/// colours.
	/// </summary>
	private void ResetPotionTable()
	{
		Debug.Log("Resetting Potion Table");

		ingredientCurrent.Clear();
		ingredientCurrent.Add(new PotionIngredient(EPotionColour.Red, false, Color.red, 0));
		ingredientCurrent.Add(new PotionIngredient(EPotionColour.Green, false, Color.green, 0));
		ingredientCurrent.Add(new PotionIngredient(EPotionColour.Yellow, false, Color.yellow, 0));
		ingredientCurrent.Add(new PotionIngredient(EPotionColour.Red, true, new Color(0.5f, 0f, 0f), 0));
		ingredientCurrent.Add(new PotionIngredient(EPotionColour.Green, true, new Color(0f, 0.5f, 0f), 0));
		ingredientCurrent.Add(new PotionIngredient(EPotionColour.Yellow, true, new Color(0.5f, 0.5f, 0f), 0));
	}

	// Called each time a new ingredient is put into he basin
	private void GeneratePotion()
	{
		// Generate a potion if a recipe is matched correctly
		for (int i = 0; i < recipeList.Count; i++)
		{
			Debug.Log("Checking Recipe for " + recipeList[i].potionToken);
			if(MatchIngredients(recipeList[i], ingredientCurrent))
			{
				Debug.Log("Adding Potion Token");

				ResetPotionTable();
				ClearPotionDebug();
				TokenManager.instance.AddToken(recipeList[i].potionToken);
			}
		}

		LogPotionAmount();
	}

	/// <summary>
	/// Matches when each slot found in the recipe has the same amount, each slot not in it has
	/// zero, and the catalyst agrees; e.g. a recipe of two hot red with catalyst off matches slots
	/// holding two hot red, zero elsewhere, catalyst off. An empty slot list never matches.
	/// </summary>
	private bool MatchIngredients(PotionRecipe Recipe, List<PotionIngredient> IngredientCurrent)
	{
		bool recipeIsCorrect = false;

		for (int i = 0; i < IngredientCurrent.Count; i++) 
		{
			int foundIngredient = Recipe.ingredientList.FindIndex((PotionIngredient currentRecipeIngredient) =>
			{
				return currentRecipeIngredient.potionColour == IngredientCurrent[i].potionColour && IngredientCurrent[i].hot == currentRecipeIngredient.hot;
			});

			if (foundIngredient >= 0) 
			{
				// A later slot overwrites this result, so the loop must stop at the first failure.
				recipeIsCorrect = Recipe.ingredientList [foundIngredient].amount == IngredientCurrent [i].amount;
			} 
			else 
			{
				// Check that there is not an extra ingredient in the current list than the Ingregient list
				recipeIsCorrect = IngredientCurrent[i].amount == 0 && foundIngredient == -1;
			}

			// Break from loop once conditions are not met
			if (!recipeIsCorrect) 
			{
				break;
			}
		}

		// Check if the catalyst state is correct
		recipeIsCorrect = recipeIsCorrect && (Recipe.catalyst == toggleCatalyst);

		return recipeIsCorrect;
	}

	// Use this for initialization
	void Start () 
	{
		// DeserialiseTokens only overwrites existing slots by index, so the six slots are built
		// before the serialisation step in base.Start.
		ResetPotionTable();

		// Serialisation
		base.Start();
		GeneratePotionDebug();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Reads GetSerialisedString's layout: green, red and yellow heat, catalyst, slot count, then
	/// three tokens per slot at 5+3i, 6+3i and 7+3i, e.g. slot 1 uses 8, 9 and 10. Booleans are
	/// true only for the exact token True.
	/// </summary>
	protected override void DeserialiseTokens(string[] tokens)
	{
		bunsenActiveGreen.hot = tokens[0] == "True";
		bunsenActiveRed.hot = tokens[1] == "True";
		bunsenActiveYellow.hot = tokens[2] == "True";
		toggleCatalyst = tokens[3] == "True";

		int amount = SerialisationUtility.DeserialiseInt(tokens[4]);

		for (int i=0; i<amount; i++)
		{
			PotionIngredient pi = ingredientCurrent[i];

			int enumInt = SerialisationUtility.DeserialiseInt(tokens[4 + i*3 + 1]);
			// Codes 0, 1 and 2 give red, green and yellow; any other code keeps the slot's current
			// colour.
			switch (enumInt)
			{
				case 0:
					pi.potionColour = EPotionColour.Red;
					break;
				case 1:
					pi.potionColour = EPotionColour.Green;
					break;
				case 2:
					pi.potionColour = EPotionColour.Yellow;
					break;
			}
			pi.hot = tokens[4 + i*3 + 2] == "True";
			pi.amount = SerialisationUtility.DeserialiseInt(tokens[4 + i*3 + 3]);

			ingredientCurrent[i] = pi;
		}
	}

	/// <summary>
	/// Booleans append as True or False, and a separator follows every value including the last.
	/// </summary>
	public override string GetSerialisedString()
	{
		StringBuilder sb = new StringBuilder();

		sb.Append(bunsenActiveGreen.hot);
		sb.Append(serialisationSeparator);
		sb.Append(bunsenActiveRed.hot);
		sb.Append(serialisationSeparator);
		sb.Append(bunsenActiveYellow.hot);
		sb.Append(serialisationSeparator);
		sb.Append(toggleCatalyst);
		sb.Append(serialisationSeparator);
		sb.Append(ingredientCurrent.Count);
		sb.Append(serialisationSeparator);

		for (int i=0; i<ingredientCurrent.Count; i++)
		{
			sb.Append((int)ingredientCurrent[i].potionColour);
			sb.Append(serialisationSeparator);
			sb.Append(ingredientCurrent[i].hot);
			sb.Append(serialisationSeparator);
			sb.Append(ingredientCurrent[i].amount);
			sb.Append(serialisationSeparator);
		}

		return sb.ToString();
	}
}
