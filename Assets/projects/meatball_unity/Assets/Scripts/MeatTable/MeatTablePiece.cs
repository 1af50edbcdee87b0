using UnityEngine;

/// <summary>
/// A piece of meat: the sprite object that a positioner shows.
/// </summary>
public class MeatTablePiece : MonoBehaviour
{
	/// <summary>
	/// Set while a positioner shows the piece; the pool clears it.
	/// </summary>
	public MeatTablePiecePositioner Positioner { get; set; }
}
