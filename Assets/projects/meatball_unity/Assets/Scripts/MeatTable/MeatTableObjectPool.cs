using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the piece objects that are not in use, so the table and trough can be refilled without making new ones.
/// </summary>
public static class MeatTableObjectPool
{
	// an inactive piece with no sprite: a sprite object with no parent
	public static MeatTablePiece GetPiece()
	{
		while (pool.Count > 0)
		{
			MeatTablePiece pooled = pool.Pop();
			// pieces go with their scene when it is unloaded
			if (pooled != null)
			{
				// A reused piece comes back with no sprite, as a new one would.
				pooled.GetComponent<SpriteRenderer>().sprite = null;
				return pooled;
			}
		}

		GameObject go = new GameObject("MeatTablePiece");
		go.SetActive(false);
		go.AddComponent<SpriteRenderer>();
		return go.AddComponent<MeatTablePiece>();
	}

	public static void Destroy(GameObject go)
	{
		go.SetActive(false);
		go.transform.parent = null;

		// Adds a MeatTablePiece if there is none, so any object can be pooled.
		MeatTablePiece piece = Toolbox.GetOrAddComponent<MeatTablePiece>(go);
		piece.Positioner = null;

		// Keeps a piece from being pooled twice and handed out twice.
		if (!pool.Contains(piece))
		{
			pool.Push(piece);
		}
	}

	private static Stack<MeatTablePiece> pool = new Stack<MeatTablePiece>();
}
