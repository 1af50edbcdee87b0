/*
 * Clickable sprite in the meat table scene that runs a camera, lever or instructions action on the
 * scene's game, but only while clickable and the game is enabled. Listeners on meatButtonClicked
 * are told first, for every button type.
 */
using UnityEngine;

public class MeatTableSpriteButton : MonoBehaviour
{
	public delegate void MeatButtonClicked();
	public event MeatButtonClicked meatButtonClicked;

	public enum ButtonType
	{
		Camera,
		LeverTable,
		LeverTrough,
		Instructions
	}

	public ButtonType buttonType;
	public AudioClip mouseDownAudioClip;

	[HideInInspector]
	public bool clickable = true;

	/// <summary>
	/// Unity sends OnMouseDown for clicks on this object's collider.
	/// </summary>
	private void OnMouseDown()
	{
		if (clickable)
		{
			MeatTableScene meatTableScene = GetComponentInParent <MeatTableScene>();
			if (meatTableScene.game.enabled)
			{
				// event even if we aren't in focus mode so we can trigger other game stuff
				if (meatButtonClicked != null)
				{
					meatButtonClicked();
				}

				switch (buttonType)
				{
					case ButtonType.Camera:
						// One-shot handler: OnPictureTaken removes itself after showing the
						// picture once.
						meatTableScene.pictureCreator.onPictureTaken += OnPictureTaken;

						meatTableScene.game.Disable();
						meatTableScene.pictureCreator.TakePicture();
						meatTableScene.pictureUI.Flash();
						break;
					case ButtonType.LeverTrough:
						meatTableScene.game.NewTrough();
						break;
					case ButtonType.LeverTable:
						meatTableScene.game.NewTable();
						break;
					case ButtonType.Instructions:
						meatTableScene.game.Disable();
						meatTableScene.instructionsUI.Show();
						break;
				}

				if (mouseDownAudioClip != null)
				{
					NGUITools.PlaySound(mouseDownAudioClip);
				}
			}
		}
	}

	private void OnPictureTaken()
	{
		MeatTableScene meatTableScene = GetComponentInParent <MeatTableScene>();
		meatTableScene.pictureUI.ShowPicture();
		meatTableScene.pictureCreator.onPictureTaken -= OnPictureTaken;
	}
}
