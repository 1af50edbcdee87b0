/*
 * Converts ints, bools, floats, Vector2, Vector3 and Color to and from strings, with each
 * Serialise overload paired with a Deserialise method. Floats use the invariant culture both ways,
 * so 0.5 is always written "0.5" and never "0,5", whatever the locale.
 */
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Provides methods for handling serialisation of objects
/// </summary>
public static class SerialisationUtility
{
	/// <summary>
	/// Vector and colour components are joined with ';', so a whole vector stays inside one
	/// '#'-separated token of a SerialisationBehaviour string.
	/// </summary>
	const char spliter = ';';
	public static string Serialise(int value)
	{
		return value.ToString(CultureInfo.InvariantCulture);
	}

	public static int DeserialiseInt(string value)
	{
		return int.Parse(value);
	}

	public static string Serialise(bool value)
	{
		return value ? "true" : "false";
	}

	/// <summary>
	/// Only the exact lowercase "true" gives true; "True", empty or any other text reads as false.
	/// </summary>
	public static bool DeserialiseBool(string value)
	{
		return value == "true";
	}
	
	/// <summary>
	/// Writes x;y;z, so Vector3(1.5, -2, 0) becomes "1.5;-2;0".
	/// </summary>
	public static string Serialise(Vector3 value)
	{
		string x = value.x.ToString(CultureInfo.InvariantCulture);
		string y = value.y.ToString(CultureInfo.InvariantCulture);
		string z = value.z.ToString(CultureInfo.InvariantCulture);
		StringBuilder sb = new StringBuilder();
		sb.Append(x);
		sb.Append(spliter);
		sb.Append(y);
		sb.Append(spliter);
		sb.Append(z);
		return sb.ToString();
	}

	/// <summary>
	/// Needs at least three ';'-separated parts, or indexing throws; any extra parts are ignored.
	/// </summary>
	public static Vector3 DeserialiseVector3(string value)
	{
		string[] components = value.Split(spliter);
		float x = SerialisationUtility.DeserialiseFloat(components[0]);
		float y = SerialisationUtility.DeserialiseFloat(components[1]);
		float z = SerialisationUtility.DeserialiseFloat(components[2]);
		return new Vector3(x,y,z);
	}
	
	
	public static string Serialise(Vector2 value)
	{
		string x = value.x.ToString(CultureInfo.InvariantCulture);
		string y = value.y.ToString(CultureInfo.InvariantCulture);
		StringBuilder sb = new StringBuilder();
		sb.Append(x);
		sb.Append(spliter);
		sb.Append(y);
		return sb.ToString();
	}
	
	public static Vector2 DeserialiseVector2(string value)
	{
		string[] components = value.Split(spliter);
		float x = SerialisationUtility.DeserialiseFloat(components[0]);
		float y = SerialisationUtility.DeserialiseFloat(components[1]);
		return new Vector2(x,y);
	}

	public static string Serialise(float value)
	{
		return value.ToString(CultureInfo.InvariantCulture);
	}

	public static float DeserialiseFloat(string value)
	{
		return float.Parse(value, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Writes r;g;b;a through the float serialiser, so opaque red is "1;0;0;1".
	/// </summary>
	public static string Serialise(Color value)
	{
		StringBuilder sb = new StringBuilder();
		sb.Append(Serialise(value.r));
		sb.Append(spliter);
		sb.Append(Serialise(value.g));
		sb.Append(spliter);
		sb.Append(Serialise(value.b));
		sb.Append(spliter);
		sb.Append(Serialise(value.a));
		return sb.ToString();
	}
	
	public static Color DeserialiseColor(string value)
	{
		string[] rgba = value.Split(spliter);
		return new Color {
			r = DeserialiseFloat(rgba[0]),
			g = DeserialiseFloat(rgba[1]),
			b = DeserialiseFloat(rgba[2]),
			a = DeserialiseFloat(rgba[3])
		};
	}
}
