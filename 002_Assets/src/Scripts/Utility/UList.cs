using System.Collections.Generic;
using UnityEngine;

public static class UList
{
	public static T GetLast<T>(this List<T> list)
	{
		return list[list.Count - 1];
	}

	public static T GetRandom<T>(this List<T> list)
	{
		return list[Random.Range(0, list.Count)];
	}
}
