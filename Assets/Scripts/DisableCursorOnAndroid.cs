using UnityEngine;

public class DisableCursorOnAndroid : MonoBehaviour 
{
    public Texture2D clearPixel;

#if UNITY_IOS || UNITY_ANDROID
	// Use this for initialization
	void Awake ()
    {
        Cursor.SetCursor(clearPixel, Vector2.zero, CursorMode.Auto);
	}
#endif
}
