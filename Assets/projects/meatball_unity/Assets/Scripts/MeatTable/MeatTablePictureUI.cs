/*
 * Runs the picture panel after MeatTablePictureCreator's shot: Flash opens it blank and fades the
 * flash out, and ShowPicture wraps the creator's texture in a sprite. Each SocialManager request
 * answers only through the events subscribed in Awake. Their handlers write the status label and,
 * after a failed sign-in or any post, close the share popup.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Shows the picture just taken, with a flash, and shares it: on Facebook with a message (the share popup holds the
/// details), or saved to disk. Closing it gives the table back.
/// </summary>
public class MeatTablePictureUI : MonoBehaviour
{
	public MeatTableGame game;
	public MeatTablePictureCreator pictureCreator;
	public SocialManager socialManager;

	public UI2DSprite picture;
	public UIWidget flash;
	public float flashDuration = 0.5f;

	public GameObject sharePopup;
	public MeatTableShareDetailsUI shareDetails;
	public UILabel statusLabel;

	private void Awake()
	{
		socialManager.onFacebookLogin += OnFacebookLogin;
		socialManager.onFacebookPostPicture += OnFacebookPostPicture;
		socialManager.onSavedPictureToDisk += OnSavedPictureToDisk;
	}

	private void OnDestroy()
	{
		// The manager may already be destroyed at teardown; otherwise unsubscribing stops it
		// calling into this panel.
		if (socialManager != null)
		{
			socialManager.onFacebookLogin -= OnFacebookLogin;
			socialManager.onFacebookPostPicture -= OnFacebookPostPicture;
			socialManager.onSavedPictureToDisk -= OnSavedPictureToDisk;
		}
	}

	public void Flash()
	{
		NGUITools.SetActive(gameObject, true);
		// The picture stays hidden until ShowPicture, and any earlier share status is cleared.
		NGUITools.SetActive(picture.gameObject, false);
		NGUITools.SetActive(sharePopup, false);
		statusLabel.text = string.Empty;

		StartCoroutine(FlashCoroutine());
	}

	private IEnumerator FlashCoroutine()
	{
		NGUITools.SetActive(flash.gameObject, true);
		// Fades the flash alpha from 1 to 0 over flashDuration seconds, then hides it.
		yield return StartCoroutine(pTween.To(flashDuration, 1f, 0f, alpha => flash.alpha = alpha));
		NGUITools.SetActive(flash.gameObject, false);
	}

	public void ShowPicture()
	{
		NGUITools.SetActive(gameObject, true);

		Texture2D texture = pictureCreator.picture;
		// A centre-pivoted sprite over the whole texture; the creator must have taken a picture
		// first.
		picture.sprite2D = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		NGUITools.SetActive(picture.gameObject, true);
	}

	// share button: sign in first, then the details ask for the message
	public void ShowSharePopup(bool show)
	{
		NGUITools.SetActive(sharePopup, show);

		if (show)
		{
			shareDetails.Reset();
			statusLabel.text = "Signing in...";
			// The details are set up only in OnFacebookLogin, after a successful sign-in.
			socialManager.FacebookLogin();
		}
	}

	public void SetSocialMessage(string message)
	{
		socialMessage = message;
	}

	public void ShareOnFacebook()
	{
		statusLabel.text = "Posting...";
		// Posts the creator's PNG data with whatever SetSocialMessage stored last.
		socialManager.FacebookPostPicture(pictureCreator.pictureData, socialMessage);
	}

	// save button
	public void SavePicture()
	{
		statusLabel.text = "Saving...";
		socialManager.SavePictureToDisk(pictureCreator.pictureData);
	}

	// close button
	public void Close()
	{
		NGUITools.SetActive(gameObject, false);
		game.Enable();
	}

	private void OnFacebookLogin(bool success)
	{
		if (success)
		{
			statusLabel.text = string.Empty;
			shareDetails.Setup();
		}
		else
		{
			statusLabel.text = "Couldn't sign in to Facebook";
			NGUITools.SetActive(sharePopup, false);
		}
	}

	private void OnFacebookPostPicture(bool success)
	{
		statusLabel.text = success ? "Posted to Facebook!" : "Couldn't post the picture";
		NGUITools.SetActive(sharePopup, false);
	}

	private void OnSavedPictureToDisk(bool success)
	{
		statusLabel.text = success ? "Picture saved" : "Couldn't save the picture";
	}

	private string socialMessage;
}
