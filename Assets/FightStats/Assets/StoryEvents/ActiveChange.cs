using UnityEngine;

/// <summary>
/// A set of objects that the story shows (onForFrames) and hides (offForFrames) together; TurnOff puts them back.
/// </summary>
public class ActiveChange : MonoBehaviour
{
	public GameObject[] onForFrames;
	public GameObject[] offForFrames;

	public void TurnOn()
	{
		SetActive(onForFrames, true);
		SetActive(offForFrames, false);
	}

	/// <summary>
	/// The exact reverse of TurnOn.
	/// </summary>
	public void TurnOff()
	{
		SetActive(onForFrames, false);
		SetActive(offForFrames, true);
	}

	static void SetActive(GameObject[] objects, bool active)
	{
		// Null entries are skipped.
		foreach (GameObject go in objects)
		{
			if (go != null)
			{
				go.SetActive(active);
			}
		}
	}
}
