/*
 * Story event that holds the story until token conditions are met. On entry and on every update it
 * checks one token that must be held and/or one that must be absent, and ends once every condition
 * that is set has passed. Passing results latch in private flags until OnRewind clears them.
 */
using UnityEngine;

public class OldTokenGateStoryEvent : StoryEvent {

    [Header("Continue Tokens")]
    public string HaveTokenContinue;

    public string DoNotHaveTokenContinue;

    /// <summary>
    /// Latched when the matching check passes and kept until OnRewind, so a token that changes
    /// later does not undo a passed check.
    /// </summary>
    private bool HaveContinue;
    private bool NotHaveContinue;

    [Header("Rewind Tokens")]
    public string HaveTokenRewind;

    public string DoNotHaveTokenRewind;

    private bool HaveRewind;
    private bool NotHaveRewind;

    [Header("Output")]
    public string[] GiveTokens;
    public string[] TakeTokens;

    RewindStoryChainStoryEvent rewindEvent;

    public override bool hasExitCondition { get { return true; } }

    public override string description {
        get {

            return "stuff";
        }
    }

    public void DoContinue()
    {
        if (!string.IsNullOrEmpty(HaveTokenContinue))
        {
            if (TokenManager.instance.HasToken(HaveTokenContinue) == true)
            {
                HaveContinue = true;
            }
        }
        if (!string.IsNullOrEmpty(DoNotHaveTokenContinue))
        {
            if (TokenManager.instance.HasToken(DoNotHaveTokenContinue) == false)
            {
                NotHaveContinue = true;
            }
        }

        // Three cases end the event: only the have-token set and held; only the not-have token set
        // and absent; or both set and both satisfied. If both fields are empty, neither flag is
        // set and no case matches.
        if (HaveContinue == true && string.IsNullOrEmpty(DoNotHaveTokenContinue))
        {
            manager.EndCurrentEvent(this);
        }
        if (NotHaveContinue == true && string.IsNullOrEmpty(HaveTokenContinue))
        {
            manager.EndCurrentEvent(this);
        }
        if (HaveContinue == true && NotHaveContinue == true)
        {
            manager.EndCurrentEvent(this);
        }
    }

    public void DoRewind()
    {
        #region rewind
        // These checks test for null rather than empty, and a match only writes a log line.
        if (HaveTokenRewind != null)
        {
            if (TokenManager.instance.HasToken(HaveTokenRewind) == true)
            {
                Debug.Log("rewind here");
            }
        }

        if(DoNotHaveTokenRewind != null)
        {
            if (TokenManager.instance.HasToken(DoNotHaveTokenRewind) == false)
            {
                Debug.Log("rewind here");
            }
        }

        #endregion
    }
    
    public override void OnEventEnter()
    {
        DoContinue();
    }


    public override void OnEventUpdate()
    {
        DoContinue();
    }

    /// <summary>
    /// Fast-forward ends the gate without checking any tokens.
    /// </summary>
    public override void OnFastForward()
    {
        manager.EndCurrentEvent(this);
    }

    /// <summary>
    /// Clearing the latches lets the gate be checked afresh when the story is replayed.
    /// </summary>
    public override void OnRewind()
    {
        HaveContinue = false;
        NotHaveContinue = false;
    }
}
