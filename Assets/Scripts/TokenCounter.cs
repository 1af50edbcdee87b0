using System.Collections.Generic;

/// <summary>
/// Counts the holders of a state (input disabled, music ducked, ...): each holder takes a token and gives it back;
/// the state lasts while any token is out.
/// </summary>
public class TokenCounter
{
    /// <summary>
    /// Holds no data. Tokens compare by reference, so each AddToken hands out its own handle.
    /// </summary>
    public class Token
    {
    }

    private List<Token> tokens = new List<Token>();

    public bool Empty
    {
        get { return tokens.Count == 0; }
    }

    public Token AddToken()
    {
        var token = new Token();
        tokens.Add(token);
        return token;
    }

    public void RemoveToken(Token token)
    {
        // Removing a token that is not held, or removing one twice, changes nothing.
        tokens.Remove(token);
    }
}
