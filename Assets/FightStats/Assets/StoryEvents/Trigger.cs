using UnityEngine;

/// <summary>
/// A trigger volume (a door's). Set to trigger once, it is destroyed the first time something enters it.
/// </summary>
public class Trigger : MonoBehaviour
{
	public bool bTriggerOnce { get; set; }

	void OnTriggerEnter(Collider other)
	{
		// Without bTriggerOnce, entering the volume does nothing in this class.
		if (bTriggerOnce)
		{
			Destroy(gameObject);
		}
	}
}
