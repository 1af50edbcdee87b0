using UnityEngine;
using System;
using Facebook.Unity;
using System.Collections.Generic;
using Facebook.MiniJSON;

/// <summary>
/// Social web bridge.
/// This class acts as the communicator class between unity and JS code in the .jslib
/// written to communicate with the Facebook JS API. For the best experience you should
/// use SocialManager.
/// </summary>
public class SocialWebBridge : MonoBehaviour {

	SocialManager socialManager;

	// Use this for initialization
	void Awake () {
		// Takes the first SocialManager found. Every result callback below reads its actions, so
		// one must exist before this Awake.
		socialManager = FindObjectOfType<SocialManager>();
		// FB.Init runs here, before any login or API call this bridge makes.
		FB.Init();
	}

	/// <summary>
	/// Logins to a facebook user account.
	/// </summary>
	public void FacebookLogin() {
		FB.LogInWithPublishPermissions(null, OnFacebookLogin);
	}

	/// <summary>
	/// Raises the facebook login event.
	/// </summary>
	/// <param name="result">Result.</param>
	public void OnFacebookLogin(ILoginResult result) {
		// Success is judged only by an empty error string.
		bool success = string.IsNullOrEmpty(result.Error);
		if (socialManager.onFacebookLogin != null) {
			socialManager.onFacebookLogin(success);
		}
		print("logged in = " + success);

	}

	/// <summary>
	/// Posts a picture to facebook.
	/// Note: we should fix the full screenshot implementaton to not take the full screen,
	/// so we keep the size in check.
	/// </summary>
	/// <param name="message">Message.</param>
	/// <param name="pictureByteData">Picture byte data.</param>
	public void FacebookPostPicture(byte[] pictureByteData, string message) {
		// If not logged in, it asks for publish permission and calls itself again only when login
		// succeeded, so it cannot loop. A failed login reports false.
		if (FB.IsLoggedIn) {
			WWWForm wwwForm = new WWWForm();
			wwwForm.AddField("caption", message);
			wwwForm.AddField("description", "Created in Bertram Fiddle's Inexplicable Meat Mound!");
			// The image bytes go in the multipart field "source". Caption and description are
			// plain form fields.
			wwwForm.AddBinaryData("source", pictureByteData);
			FB.API("me/photos", HttpMethod.POST, OnFacebookUploadPicture, wwwForm);
		} else {
			FB.LogInWithPublishPermissions(new string[] {"publish_actions"}, (ILoginResult result) => {
				if (FB.IsLoggedIn) {
					FacebookPostPicture(pictureByteData, message);
				} else {
					if (socialManager.onFacebookPostPicture != null) {
						socialManager.onFacebookPostPicture(false);
					}
				}
			});

		}



	}

	/// <summary>
	/// For the preferred implementation to post a picture to facebook.
	/// </summary>
	/// <param name="result">Result.</param>
	public void OnFacebookUploadPicture(IGraphResult result) {
		bool success = string.IsNullOrEmpty(result.Error);
		if (socialManager.onFacebookPostPicture != null) {
			socialManager.onFacebookPostPicture(success);
		}
		print("Picture uploaded = " + success);
		print(result.RawResult);
	}

	/// <summary>
	/// Unused : This was the non-preferred implementation to post a picture to facebook.
	/// </summary>
	/// <param name="result">Result.</param>
	public void OnFacebookPostPicture(IShareResult result) {
		bool success = string.IsNullOrEmpty(result.Error);
		if (socialManager.onFacebookPostPicture != null) {
			socialManager.onFacebookPostPicture(success);
		}
		print("Picture posted = " + success);
	}

	/// <summary>
	/// Was used to test feed post to facebook.
	/// </summary>
	/// <param name="result">Result.</param>
	public void OnFacebookPostFeedPicture(IGraphResult result) {
		bool success = string.IsNullOrEmpty(result.Error);
		if (socialManager.onFacebookPostPicture != null) {
			socialManager.onFacebookPostPicture(success);
		}
		print("Picture posted = " + success);
		print(result.RawResult);
	}

	/// <summary>
	/// Saves the picture to the client PC
	/// </summary>
	/// <param name="pictureByteData">Picture byte data.</param>
	public void SavePictureToDisk(byte[] pictureByteData) {
		// The bytes are base64 encoded because ExternalCall passes strings to the page script.
		string base64String = System.Convert.ToBase64String(pictureByteData);
		Application.ExternalCall("savePicture", base64String);
	}

	/// <summary>
	/// Called by JS code with a json object that details whether the data was saved or not.
	/// </summary>
	/// <param name="json"></param>
	public void OnPictureSavedToDisk(string json) {
		// Expects a JSON object with a boolean "success", e.g. {"success":true}. A missing key or
		// a non-bool value throws. The page script calls this method by name, so keep the name in
		// step with it.
		var dict = Json.Deserialize(json) as Dictionary<string, object>;
		bool success = (bool)dict["success"];
		if (socialManager.onSavedPictureToDisk != null) {
			socialManager.onSavedPictureToDisk(success);
		}
		print("picture saved = " + success);
	}
}
