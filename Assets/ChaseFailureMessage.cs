using UnityEngine;

/// <summary>
/// Tells the next attempt at the chase how many attempts failed before it.
/// </summary>
public class ChaseFailureMessage : MonoBehaviour
{
	public int timesFailed { get; private set; }

	static ChaseFailureMessage message;

	public static ChaseFailureMessage GetMessage() {
		return message;
	}

	/// <summary>
	/// Replaces any earlier message, so only one is carried across scene loads. The old object is
	/// destroyed at the end of the frame.
	/// </summary>
	public static void CreateMessage(int timesFailed) {
		if (message != null) {
			Destroy(message.gameObject);
		}

		var go = new GameObject("ChaseFailureMessage");
		message = go.AddComponent<ChaseFailureMessage>();
		message.timesFailed = timesFailed;
		DontDestroyOnLoad(go);
	}
}
