/*
 * Gates the story on TokenManager tokens: the event ends when every name in haveTokens is held and
 * none in notHaveTokens is. It checks on entry and on each checkTokenUpdate, then detaches once
 * the conditions pass. Each check also records in MetHaveTokens and MetNotHaveTokens which names
 * currently pass.
 */
using UnityEngine;
using System.Collections.Generic;

public class SuperTokenGateStoryEvent : StoryEvent
{
	public string[] haveTokens;
	public string[] notHaveTokens;
	int haveTokenAmount = 0;
	bool allHaveTokens = false;
	int notHaveTokenAmount = 0;
	bool allHaveNotTokens = false;

	/// <summary>
	/// These public lists are rebuilt from empty on every check and hold the names that currently
	/// meet each side.
	/// </summary>
	public List<string> MetHaveTokens = new List<string>();
	public List<string> MetNotHaveTokens = new List<string>();
	
	int tokenAmount = 0;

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
			return "Have "+ haveTokenAmount +"/"+ haveTokens.Length +", NotHave "+ notHaveTokenAmount +"/" + notHaveTokens.Length;
		}
	}

	public override void OnEventEnter ()
	{
		checkTokens();
		// Removing the handler first keeps repeated entries to a single subscription.
		TokenManager.instance.checkTokenUpdate -= checkTokens;
		TokenManager.instance.checkTokenUpdate += checkTokens; 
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
		MetHaveTokens.Clear();
		MetNotHaveTokens.Clear();
		haveTokenAmount = 0;
		notHaveTokenAmount = 0;
		allHaveTokens = false;
		allHaveNotTokens = false;
		// Example: with three names in haveTokens and two of them held, haveTokenAmount is 2, so
		// allHaveTokens stays false and the event keeps listening.
		if (haveTokens.Length > 0)
		{
			foreach (string t in haveTokens)
			{
				if (TokenManager.instance.HasToken (t))
				{
					haveTokenAmount += 1;
					MetHaveTokens.Add(t);
					if (haveTokenAmount == haveTokens.Length)
					{
						allHaveTokens = true;
					}
				}
			}
		} else {
			// An empty list counts as met.
			allHaveTokens = true;
		}
		
		
		if (notHaveTokens.Length > 0)
		{
			foreach (string t in notHaveTokens)
			{
				if (!TokenManager.instance.HasToken (t))
				{
					notHaveTokenAmount += 1;
					MetNotHaveTokens.Add(t);
					if (notHaveTokenAmount > notHaveTokens.Length)
					{
						notHaveTokenAmount = 0;
					}
					if (notHaveTokenAmount == notHaveTokens.Length)
					{
						allHaveNotTokens = true;
					}
				}
			}
		} else {
			allHaveNotTokens = true;
		}
		
		
		if (allHaveTokens && allHaveNotTokens)
		{
			haveTokenAmount = 0;
			notHaveTokenAmount = 0;
			TokenManager.instance.checkTokenUpdate -= checkTokens;
			manager.EndCurrentEvent(this);
		}
	}

    public override void OnFastForward()
    {
		// Fast-forward adds every wanted token and takes every unwanted one, so the final check
		// finds the conditions met before the event ends.
		TokenManager.instance.checkTokenUpdate -= checkTokens;

		foreach (string t in haveTokens)
		{
			TokenManager.instance.AddToken (t);
		}
		foreach (string t in notHaveTokens)
		{
			TokenManager.instance.TakeToken (t);
		}
		
		checkTokens ();
		manager.EndCurrentEvent(this);
     }
}
