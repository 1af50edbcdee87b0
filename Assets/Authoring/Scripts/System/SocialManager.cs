using UnityEngine;

/// <summary>
/// Social manager.
/// Deals with Facebook login, posting and taking screenshots.
/// Create an instance of this class at the top of the hierachy for it to work,
/// the class will create a gameobject with the Facebook unity api component attached.
/// </summary>
public class SocialManager : MonoBehaviour {

	public System.Action<bool> onFacebookLogin;
	public System.Action<bool> onFacebookPostPicture;
	public System.Action<bool> onSavedPictureToDisk;

	SocialWebBridge socialWebBridge;

	// Use this for initialization
	void Awake () {
		// The bridge exists only on WebGL. Elsewhere socialWebBridge stays null and each method
		// below reports success at once without doing anything.
		if (Application.platform == RuntimePlatform.WebGLPlayer) {
			GameObject bridgeObject = new GameObject("SocialWebBridge");
			socialWebBridge = bridgeObject.AddComponent<SocialWebBridge>();
			// The bridge becomes a sibling of this object, not a child. If this object is a root,
			// the bridge is a root too.
			bridgeObject.transform.parent = transform.parent;
		}
	}

	/// <summary>
	/// Logs in the user using their details.
	/// </summary>
	public void FacebookLogin() {
		if (Application.platform == RuntimePlatform.WebGLPlayer) {
			socialWebBridge.FacebookLogin();
		} else {
			// Off WebGL the callback runs synchronously, before the method returns.
			if (onFacebookLogin != null) {
				onFacebookLogin(true);
			}
		}
	}

	/// <summary>
	/// Posts a picture to the surface.
	/// </summary>
	/// <param name="pictureByteData">Picture byte data.</param>
	/// <param name="message">Message.</param>
	public void FacebookPostPicture(byte[] pictureByteData, string message) {
		if (Application.platform == RuntimePlatform.WebGLPlayer) {
			socialWebBridge.FacebookPostPicture(pictureByteData, message);
		} else {
			if (onFacebookPostPicture != null) {
				onFacebookPostPicture(true);
			}
		}
	}

	/// <summary>
	/// Saves the picture to disk.
	/// </summary>
	/// <param name="pictureByteData">Picture byte data.</param>
	public void SavePictureToDisk(byte[] pictureByteData) {
		if (Application.platform == RuntimePlatform.WebGLPlayer) {
			socialWebBridge.SavePictureToDisk(pictureByteData);
		} else {
			if (onSavedPictureToDisk != null) {
				onSavedPictureToDisk(true);
			}
		}
	}
}
