/*
 * Holds the scene's sprites and precomputed collider outlines, looked up by sprite name with a
 * linear search returning the first match or null.
 */
using UnityEngine;

[System.Serializable]
public class SpritePolygonData
{
	public string spriteName;
	/// <summary>
	/// Collider outline points for the sprite named spriteName.
	/// </summary>
	public Vector2[] points;
}

public class MeatTableSpriteCollection : MonoBehaviour
{
	public Sprite[] sprites;

	[HideInInspector]
	public SpritePolygonData[] polygonData;

	public Sprite GetSpriteByName(string name)
	{
		for (int i=0; i<sprites.Length; i++)
		{
			if (sprites[i].name == name)
			{
				return sprites[i];
			}
		}

		return null;
	}

	public SpritePolygonData GetPolygonData(string name)
	{
		for (int i=0; i<polygonData.Length; i++)
		{
			if (polygonData[i].spriteName == name)
			{
				return polygonData[i];
			}
		}

		return null;
	}
}
