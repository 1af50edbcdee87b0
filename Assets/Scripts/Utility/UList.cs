using System.Collections.Generic;
using UnityEngine;

public static class UList
{
	/// <summary>
	/// An empty list throws here, because the index would be -1.
	/// </summary>
	public static T GetLast<T>(this List<T> list)
	{
		return list[list.Count - 1];
	}

	/// <summary>
	/// Random.Range with int bounds excludes the maximum, so every index 0..Count-1 can be picked.
	/// An empty list gives index 0 and throws.
	/// </summary>
	public static T GetRandom<T>(this List<T> list)
	{
		return list[Random.Range(0, list.Count)];
	}

	/// <summary>
	/// Shuffles the list in place, every order equally likely.
	/// </summary>
	public static void FisherYatesShuffle<T>(this List<T> list)
	{
		// Stops at i == 1, since one item left has nowhere to move. Lists of 0 or 1 items are
		// unchanged.
		for (int i = list.Count - 1; i > 0; i--)
		{
			// The bound i + 1 lets j equal i, so an item can stay where it is. Without that, some
			// orders could never occur.
			int j = Random.Range(0, i + 1);
			T swap = list[i];
			list[i] = list[j];
			list[j] = swap;
		}
	}
}
