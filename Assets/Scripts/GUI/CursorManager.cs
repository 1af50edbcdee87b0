/*
 * Replaces the system cursor with the texture, hotspot at top-left.
 */
using UnityEngine;

public class CursorManager : MonoBehaviour 
{
    public Texture2D cursor;

    void Awake()
    {
		Cursor.SetCursor(cursor, Vector2.zero, CursorMode.Auto);
	}
}
