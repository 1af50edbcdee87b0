using UnityEngine;

/// <summary>
/// The panel where the dead head is put together from its parts.
/// </summary>
public class InventoryGUIDeadHeadPanel : MonoBehaviour {

	public GameObject panel;

	public static InventoryGUIDeadHeadPanel instance { get; private set; }

	void Awake() {
		instance = this;
	}

	public void Open() {
		panel.SetActive(true);
	}
}
