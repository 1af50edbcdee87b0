/*
 * Passes token additions and removals to the shared TokenManager.instance, either as the inspector
 * lists GiveTokens and TakeTokens or one token at a time.
 */
using UnityEngine;

public class AnimatorGiveTakeToken : MonoBehaviour {
	
	public string[] GiveTokens;

	public string[] TakeTokens;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void GiveTheTokens()
    {
        foreach (string token in GiveTokens)
        {
            TokenManager.instance.AddToken(token);
        }
    }
    public void TakeTheTokens()
    {
        foreach (string token in TakeTokens)
        {
            TokenManager.instance.TakeToken(token);
        }
    }
    public void AddToken(string token)
    {
        TokenManager.instance.AddToken(token);
    }
    /// <summary>
    /// Removal goes through TakeToken, the same call TakeTheTokens makes for each entry.
    /// </summary>
    public void RemoveToken(string token)
    {
        TokenManager.instance.TakeToken(token);
    }
}
