using UnityEngine;

public static class Toolbox
{
	/// <summary>
	/// The component of this type on the object, added if it has none.
	/// </summary>
	public static T GetOrAddComponent<T>(GameObject go) where T : Component
	{
		T component = go.GetComponent<T>();
		// Unity's == also counts a destroyed component as null.
		if (component == null)
		{
			component = go.AddComponent<T>();
		}

		return component;
	}
}
