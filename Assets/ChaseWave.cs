using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A wave of the chase: its markers say where its tiles go. It scrolls left at its speed times the chase speed;
/// once its end has left the screen, its tiles go back to their pools and the wave is put away for another turn.
/// </summary>
public class ChaseWave : MonoBehaviour
{
	/// <summary>
	/// How far the wave reaches to the right of its position.
	/// </summary>
	public float length = 10f;

	List<ChaseTile> tiles = new List<ChaseTile>();

	public float speed { get; set; }

	/// <summary>
	/// How far the wave moved this frame.
	/// </summary>
	public float ActualSpeed { get; private set; }

	/// <summary>
	/// The world x of the wave's right end.
	/// </summary>
	public float EndValue
	{
		get { return transform.position.x + length; }
	}

	public void AttachTile(ChaseTile tile)
	{
		tile.transform.SetParent(transform);
		tiles.Add(tile);
	}

	void Update()
	{
		// Distance moved this frame: wave speed times chase speed times frame time, e.g. 2 × 3 ×
		// 0.02 = 0.12 units.
		ActualSpeed = speed * ChaseSpeedController.instance.speed * Time.deltaTime;
		transform.position += Vector3.left * ActualSpeed;

		// The left screen edge in world x. Once the right end has passed it, the whole wave is out
		// of view.
		if (EndValue < Camera.main.ScreenToWorldPoint(Vector3.zero).x)
		{
			foreach (ChaseTile tile in tiles)
			{
				tile.ReleaseToTilesetpool();
			}
			// Cleared so a reused wave never releases tiles it no longer holds.
			tiles.Clear();
			gameObject.SetActive(false);
		}
	}
}
