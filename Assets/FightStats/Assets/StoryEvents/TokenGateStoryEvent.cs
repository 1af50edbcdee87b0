/*
 * Checks once on entry whether every token in haveTokens is held and, if so, grants
 * giveTokenOnSuccess. The event ends straight after the check, whether or not it passed.
 */
using UnityEngine;

public class TokenGateStoryEvent : StoryEvent
{
	public string[] haveTokens;
	[HideInInspector]
	public string[] notHaveTokens; //deprecated
	/// <summary>
	/// These counters are zeroed only by OnRewind, so a second check without a rewind adds to the
	/// previous totals.
	/// </summary>
	int haveTokenAmount = 0;
	bool allHaveTokens = false;
	int notHaveTokenAmount = 0;
	bool allHaveNotTokens = false;
	
	int tokenAmount = 0;
	public string giveTokenOnSuccess;

	public override bool hasExitCondition
	{
		get
		{
			return true;
		}
	}

	public override string description
	{
		get
		{
			return haveTokens.Length +" tokens. Give '"+ giveTokenOnSuccess +"'";
		}
	}

	public override void OnEventEnter ()
	{
		checkTokens();
		manager.EndCurrentEvent(this);
	}

	public override void OnRewind ()
	{
		haveTokenAmount = 0;
		notHaveTokenAmount = 0;
		allHaveTokens = false;
		allHaveNotTokens = false;
	}
	
	public override void OnEventUpdate ()
	{
	}

	public void checkTokens (){
		// Example: with two names in haveTokens and both held, haveTokenAmount rises to 2, which
		// equals the length, so the success token is given.
		foreach (string t in haveTokens)
		{
			if (TokenManager.instance.HasToken (t))
			{
				haveTokenAmount += 1;
				if (haveTokenAmount == haveTokens.Length)
				{
					Debug.Log ("all HAVE tokens");
					allHaveTokens = true;
					TokenManager.instance.AddToken (giveTokenOnSuccess);
				}
			}
		}
		
		
		foreach (string t in notHaveTokens)
		{
			if (!TokenManager.instance.HasToken (t))
			{
				notHaveTokenAmount += 1;
				if (notHaveTokenAmount == notHaveTokens.Length)
				{
					allHaveNotTokens = true;
					Debug.Log ("all HAVENOT tokens");
				}
			}
		}
		
		if (allHaveTokens && allHaveNotTokens)
		{
			TokenManager.instance.AddToken (giveTokenOnSuccess);
		}
	}

    public override void OnFastForward()
    {
        // Fast-forward grants the success token without checking haveTokens.
        Debug.Log("you got all the tokens");
        TokenManager.instance.AddToken(giveTokenOnSuccess);
		manager.EndCurrentEvent(this);
     }
}
