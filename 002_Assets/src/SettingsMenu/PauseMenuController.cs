using UnityEngine;

/// <summary>
/// The pause menu at "UI Root/PauseMenu": while it is open, popups close and the game waits.
/// </summary>
public class PauseMenuController : MonoBehaviour
{
	public bool opened { get; private set; }
}
