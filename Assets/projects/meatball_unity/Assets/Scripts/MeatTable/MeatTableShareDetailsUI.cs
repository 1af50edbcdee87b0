/*
 * Popup that collects a share message for a picture, optionally with a fixed hashtag, and hands it
 * to the parent picture UI.
 */
using UnityEngine;

public class MeatTableShareDetailsUI : MonoBehaviour
{
	public UILabel headerLabel;
	public UIInput messageInput;
	public UIToggle hashtagToggle;
	public UILabel hashtagToggleLabel;

	public void Reset ()
	{
		messageInput.value = string.Empty;
	}

	public void Setup()
	{
		NGUITools.SetActive(gameObject, true);
		headerLabel.text = "Share on Facebook";

		hashtagToggle.value = true;
		hashtagToggleLabel.text = string.Format("Include hashtag\n({0})", hashtag);
	}

	public void ShareButtonPressed()
	{
		NGUITools.SetActive(gameObject, false);

		MeatTablePictureUI pictureUI = GetComponentInParent<MeatTablePictureUI>();

		// An empty input falls back to the field's default text; e.g. blank input with the toggle
		// on sends the default text, a space and the hashtag.
		string message = messageInput.value;
		if (string.IsNullOrEmpty(message))
		{
			message = messageInput.defaultText;
		}

		if (hashtagToggle.value)
		{
			message += string.Format(" {0}", hashtag);
		}
			
		pictureUI.SetSocialMessage(message);
		pictureUI.ShareOnFacebook();
	}

	public void CancelButtonPressed()
	{
		NGUITools.SetActive(gameObject, false);

		MeatTablePictureUI pictureUI = GetComponentInParent<MeatTablePictureUI>();
		pictureUI.ShowSharePopup(false);
	}

	private const string hashtag = "#ABleakerPredicklement";
}
