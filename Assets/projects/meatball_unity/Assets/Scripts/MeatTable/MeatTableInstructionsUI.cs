using UnityEngine;

/// <summary>
/// How to play; its close button gives the table back.
/// </summary>
public class MeatTableInstructionsUI : MonoBehaviour
{
	public MeatTableGame game;

	public void Show()
	{
		NGUITools.SetActive(gameObject, true);
	}

	// close button
	public void Close()
	{
		NGUITools.SetActive(gameObject, false);
		// Hidden first, then the table takes input again.
		game.Enable();
	}
}
