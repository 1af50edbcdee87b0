using UnityEngine;

public class DisableCursorOnAndroid : MonoBehaviour 
{
    public Texture2D clearPixel;

#if UNITY_IOS || UNITY_ANDROID
	// Use this for initialization
	void Awake ()
    {
        Texture2D cursorTexture = clearPixel;
        Cursor.SetCursor(cursorTexture, Vector2.zero, CursorMode.Auto);
	}
#endif
}
