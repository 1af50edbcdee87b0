using System;
using System.Collections.Generic;

// A potion the table can make: the ingredients it needs, hot or cold, with the catalyst on or off.
[Serializable]
public class PotionRecipe
{
	public string potionToken;
	/// <summary>
	/// Table slots missing from this list must be empty for the recipe to match.
	/// </summary>
	public List<PotionIngredient> ingredientList;
	public bool catalyst;
}
