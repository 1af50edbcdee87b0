using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The story tokens: a saved set of flags that the story, the interactions and the puzzles give, take and test.
/// </summary>
public class TokenManager : SerialisationBehaviour
{
    /// <summary>
    /// Kept in the order gained, with no duplicates: both AddToken and loading skip names already
    /// held.
    /// </summary>
    private List<string> tokens = new List<string>();

    public static TokenManager instance { get; private set; }

    /// <summary>
    /// Raised whenever a token is given or taken.
    /// </summary>
    public event Action checkTokenUpdate;

    public override bool IsSingleInstance
    {
        get { return true; }
    }

    void Awake()
    {
        instance = this;
    }

    public bool HasToken(string token)
    {
        return tokens.Contains(token);
    }

    public void AddToken(string token)
    {
        if (tokens.Contains(token))
        {
            // A token already held changes nothing, and no event is raised.
            return;
        }

        tokens.Add(token);
        RaiseTokenUpdate();
    }

    public void TakeToken(string token)
    {
        // Remove returns false for a token not held, so listeners only hear of real changes.
        if (tokens.Remove(token))
        {
            RaiseTokenUpdate();
        }
    }

    void RaiseTokenUpdate()
    {
        if (checkTokenUpdate != null)
        {
            checkTokenUpdate();
        }
    }

    public override string GetSerialisedString()
    {
        // A token containing the separator would come back as several tokens.
        return string.Join(serialisationSeparator.ToString(), tokens.ToArray());
    }

    protected override void DeserialiseTokens(string[] tokens)
    {
        foreach (var token in tokens)
        {
            // Empty entries are skipped, as the split of an empty save gives one. Loading raises
            // no checkTokenUpdate.
            if (!string.IsNullOrEmpty(token) && !this.tokens.Contains(token))
            {
                this.tokens.Add(token);
            }
        }
    }
}
