using UnityEngine;

/// <summary>
/// Keeps the camera's picture at aspectWidth:aspectHeight on any screen, with bars where the screen is wider or taller.
/// </summary>
public class CameraAspectFixation : MonoBehaviour
{
	public float aspectWidth = 16f;
	public float aspectHeight = 9f;

	void Update()
	{
		float target = aspectWidth / aspectHeight;
		float screen = (float)Screen.width / Screen.height;
		Camera camera = GetComponent<Camera>();
		// Example: 16:9 (1.778) on a 2.0 screen gives a width of 0.889 and a bar of 0.056 on each
		// side. A narrower screen gets bars top and bottom instead.
		if (screen > target)
		{
			float width = target / screen;
			camera.rect = new Rect((1f - width) / 2f, 0f, width, 1f);
		}
		else
		{
			float height = screen / target;
			camera.rect = new Rect(0f, (1f - height) / 2f, 1f, height);
		}
	}
}
