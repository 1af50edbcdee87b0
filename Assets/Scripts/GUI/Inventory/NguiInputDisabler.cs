using UnityEngine;

/// <summary>
/// Switches NGUI's input (its UICameras) off while any disable token is held.
/// </summary>
public class NguiInputDisabler : MonoBehaviour {

	public readonly TokenCounter disableCounter = new TokenCounter();

	public static NguiInputDisabler instance { get; private set; }

	void Awake() {
		instance = this;
	}

	void Update() {
		// Searches every frame, so UICameras created later are switched as well.
		foreach (UICamera uiCamera in FindObjectsOfType<UICamera>()) {
			uiCamera.enabled = disableCounter.Empty;
		}
	}
}
