using UnityEngine;
using System.Collections;

/// <summary>
/// Takes a picture of the screen once the frame is drawn, and keeps it as a texture and as PNG data for sharing.
/// </summary>
public class MeatTablePictureCreator : MonoBehaviour
{
	public event System.Action onPictureTaken;

	public Texture2D picture { get; private set; }
	public byte[] pictureData { get; private set; }

	public void TakePicture()
	{
		StartCoroutine(TakePictureCoroutine());
	}

	private IEnumerator TakePictureCoroutine()
	{
		// ReadPixels must run after the frame is drawn, or it reads an unfinished screen.
		yield return new WaitForEndOfFrame();

		Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		texture.Apply();

		if (picture != null)
		{
			// The previous picture is destroyed, since textures are not freed when their
			// references go.
			Destroy(picture);
		}
		picture = texture;
		pictureData = texture.EncodeToPNG();

		if (onPictureTaken != null)
		{
			onPictureTaken();
		}
	}
}
