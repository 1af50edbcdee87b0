using UnityEngine;

/// <summary>
/// The table of meat pieces and the trough below it. While disabled (a picture or the instructions are showing)
/// the buttons, levers and flush do nothing.
/// </summary>
public class MeatTableGame : MonoBehaviour
{
	/// <summary>
	/// Raised with the new value each time the table is enabled or disabled.
	/// </summary>
	public event System.Action<bool> onEnableChanged;

	public MeatTablePiecePositioner[] tablePositioners;
	public MeatTablePiecePositioner[] troughPositioners;

	public void Enable()
	{
		SetEnabled(true);
	}

	public void Disable()
	{
		SetEnabled(false);
	}

	// new pieces on the table; a flush washes the table's pieces down into the trough instead, leaving the table bare
	public void NewTable(bool flush = false)
	{
		for (int i=0; i<tablePositioners.Length; i++)
		{
			MeatTablePiecePositioner positioner = tablePositioners[i];
			positioner.PrepareForNewSprite();

			if (flush)
			{
				// Without troughs, a flush moves no pieces.
				if (troughPositioners.Length > 0)
				{
					SpriteRenderer pieceRenderer = positioner.GetComponentInChildren<SpriteRenderer>();
					// Spots share troughs round-robin: with five spots and two troughs, spot 4
					// goes to trough 0.
					Transform trough = troughPositioners[i % troughPositioners.Length].transform;
					pieceRenderer.transform.parent = trough;
					pieceRenderer.transform.localPosition = Vector3.zero;
				}
			}
			else
			{
				positioner.SetRandomValidSprite();
			}
		}
	}

	public void NewTrough()
	{
		for (int i=0; i<troughPositioners.Length; i++)
		{
			troughPositioners[i].PrepareForNewSprite();
			troughPositioners[i].SetRandomValidSprite();
		}
	}

	// the rest of the flush: the table's pieces that were washed into the trough go away
	public void ClearTableAfterTrough()
	{
		for (int i=0; i<troughPositioners.Length; i++)
		{
			troughPositioners[i].PrepareForNewSprite();
		}
	}

	private void SetEnabled(bool enable)
	{
		// Turning this component off stops its Update; listeners learn of the change below.
		enabled = enable;

		if (onEnableChanged != null)
		{
			onEnableChanged(enable);
		}
	}
}
