using UnityEngine;
using System;

/// <summary>
/// Derive from this class to take advantage of easy serialisation.
/// Deriving from this class opens up methods for implementation but
/// also provides access to helper methods in SerialisationUtility.
/// Example usage is as follows.
/// Imagine you have a door with a bool of locked and the door’s name is ‘door01’.
/// First we will want to serialise the door for reuse.
/// 
/// public override string GetSerialisedString()
/// {
///     string result = bool.TrueString;
///     if(!isLocked)
///     result = bool.FalseString;
///     return result;
/// }
/// 
/// Now implement DeSerialise method.
/// 
/// protected override void DeserialiseTokens(string[] tokens)
/// {
///     isLocked = bool.Parse(tokens[0]);
/// }
/// 
/// This will restore the isLocked variable to that of when it was serialised during
/// the application lifecycle.
/// </summary>
public abstract class SerialisationBehaviour : MonoBehaviour {

	/// <summary>
	/// Set the serialisation guid to anything that will help you identify the instance later.
	/// Best to use unique names.
	/// </summary>
	public string serialisationGuid;

	/// <summary>
	/// The serialisation separator is a char that is used to parse tokens.
	/// Arbitrary char is '#.'
	/// </summary>
	protected char serialisationSeparator = '#';

	/// <summary>
	/// Flags a class as having a single instance in the scene.
	/// </summary>
	public abstract bool IsSingleInstance
	{
		get;
	}
	
	/// <summary>
	/// Unity calls Reset when the component is added or reset in the editor, so this replaces any
	/// earlier guid, and data saved under the old guid no longer matches this instance.
	/// </summary>
	public virtual void Reset() {
		GenerateSerialisationGuid();
	}
	
	/// <summary>
	/// Generates the singleton constant guid.
	/// this may clash if there are two instance types in the same scene,
	/// but i think given we wont have any, it is the most appropriate way of generating a unique
	/// id for removal on level reset.
	/// </summary>
	public void GenerateSerialisationGuid(){
		// Single-instance types use the type name, so the key stays the same across sessions
		// without being stored. Two instances of one such type would share a key and overwrite
		// each other's entry.
		if (IsSingleInstance)
		{
			serialisationGuid = GetType().Name;
		}
		else
		{
			// A random guid only matches saved data on later runs because this public field is
			// serialised with the scene.
			serialisationGuid = Guid.NewGuid().ToString();
		}
	}
	
	/// <summary>
	/// Start this instance by deserialising any previous instance data.
	/// </summary>
	public virtual void Start() {
		// Deserialising in Start rather than Awake lets SerialisationManager's Awake set instance
		// and load PlayerPrefs first.
		Deserialise();
	}

	/// <summary>
	/// Wrapper for the inheritor's deserialise token implementation.
	/// </summary>
	private void Deserialise () {
		string value;
		// An empty guid skips the lookup. GetSaveString also marks the manager as used, even on a
		// miss.
		if (!string.IsNullOrEmpty(serialisationGuid) && SerialisationManager.instance.GetSaveString(serialisationGuid, out value)) {
			// Tokens must not contain the separator. A value with no '#' arrives as a single
			// token.
			DeserialiseTokens(value.Split(serialisationSeparator));
		}
	}

	/// <summary>
	/// Deserialise the specified data.
	/// </summary>
	/// <param name="tokens">Token separated by the serialisationSeparator.</param>
	protected abstract void DeserialiseTokens(string[] tokens);

	/// <summary>
	/// Gets the serialised string.
	/// </summary>
	/// <returns>The serialised string.</returns>
	public abstract string GetSerialisedString ();

}
