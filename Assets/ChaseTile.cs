/*
 * Lets a tile detach itself and return to the tileset pool it came from.
 */
using UnityEngine;
using ChaseSequence;

public class ChaseTile : MonoBehaviour {

	public ChaseSequence.ChaseWaveSpawner.Tileset tileset {get;set;}

    public void ReleaseToTilesetpool(){
		// Detaching first keeps the pooled tile from staying under the scrolling parent.
		transform.parent = null;
		tileset.PushTile(this);
	}
}
