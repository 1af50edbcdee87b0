/*
 * Runs a drag-and-drop word puzzle in which one word at a time is selected through SetSelectedWord
 * and resolved by DeselectCurrentWord. The drop lands on the first activated, non-default slot
 * under the pointer, or the word is sent back to its original slot. Correct placement is tracked
 * as one TokenManager token per word. Once every word token is held, the completion token is added
 * and the component disables itself. While the "ViewingPosters" token is held and more than one
 * word is placed, idle time or leaving the poster starts a hint coroutine. Slot contents and word
 * depths are saved to and restored from a separator-joined string.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class PosterGame : SerialisationBehaviour
{
    /// <summary>
    /// Idle seconds between hints; the timer only advances while every Update condition holds.
    /// </summary>
    const float SECONDS_BETWEEN_HINTS = 20f;
    /// <summary>
    /// Idle seconds since the last drop; this and the hint gap must both be exceeded before a hint
    /// starts.
    /// </summary>
    const float SECONDS_BETWEEN_WORDS_PLACED = 5f;

    public PosterGameInteraction[] setupInteractionArray;
    public PosterGameWord[] posterWordArray;

    public string tokenOnGameComplete;

    public Character mrsDullsworthCharacter;
    public Dialogue gameIncompleteHintDialogue;
    public Dialogue gameIncorrectHintDialogue;

    /// <summary>
    /// Reused on every drop to sort word depths; its capacity is set from the word count.
    /// </summary>
    List<PosterGameWord> wordDepthSortList;
    PosterGameWord currentSelectedWord;
    /// <summary>
    /// Count of setup slots currently holding a word, recomputed only in
    /// SetupInteractionsForDefaults.
    /// </summary>
    int wordsPlaced;
    float lastWordPlacedTimer;
    /// <summary>
    /// Starts at the full interval, so the first hint waits only on the placement timer: after more
    /// than 5 seconds of idle viewing with two words placed, a hint runs.
    /// </summary>
    float lastHintTimer = SECONDS_BETWEEN_HINTS;
    bool runningHint;
    bool viewingPoster;

    public PosterGameWord CurrentWord { get { return currentSelectedWord; } }
    public override bool IsSingleInstance { get { return true; } }

    //----------------------------------------------------------------------

    void Awake()
    {
        wordDepthSortList = new List<PosterGameWord>(posterWordArray.Length);
    }

    //----------------------------------------------------------------------

    public override void Start()
    {
        base.Start();

        // When the completion token is already held, everything is locked and the component never
        // subscribes to token updates.
        if (TokenManager.instance.HasToken(tokenOnGameComplete))
        {
            DisableAllInteractions();

            this.enabled = false;
        }
        else
        {
            CheckTokens();
            TokenManager.instance.checkTokenUpdate += CheckTokens;

            SetupInteractionsForDefaults();
        }
    }

    //----------------------------------------------------------------------

    void Update()
    {
        // Dragging a word pauses both timers without resetting them.
        if (viewingPoster && 
            !runningHint && 
            wordsPlaced > 1 &&
            currentSelectedWord == null)
        {
            lastHintTimer += Time.deltaTime;
            lastWordPlacedTimer += Time.deltaTime;

            if (lastWordPlacedTimer > SECONDS_BETWEEN_WORDS_PLACED &&  lastHintTimer > SECONDS_BETWEEN_HINTS)
            {
                StartCoroutine(RunHint());
            }
        }
    }

    //----------------------------------------------------------------------

    public void SetSelectedWord(PosterGameWord word)
    {
        currentSelectedWord = word;
        SetupInteractionsForSelectedWord();
    }

    //----------------------------------------------------------------------

    public void DeselectCurrentWord()
    {
        //find what the word is being placed above
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition + Vector3.forward * 10f);
        RaycastHit2D[] hitArray = Physics2D.RaycastAll(ray.origin, ray.direction);

        // The slot the word sat in before the drag, since StartDragging does not reparent it.
        PosterGameInteraction previousInteraction = currentSelectedWord.GetComponentInParent<PosterGameInteraction>();

        // Vacating a setup slot removes the word's token if that slot was its correct one.
        // SetCurrentWord(null) also sends the word back to its original slot, so the drop below
        // starts from there.
        if (previousInteraction != null && previousInteraction != currentSelectedWord.originalInteraction)
        {
            if (previousInteraction == currentSelectedWord.correctSetupInteraction &&
                TokenManager.instance.HasToken(currentSelectedWord.tokenName))
            {
                TokenManager.instance.TakeToken(currentSelectedWord.tokenName);
            }

            previousInteraction.SetCurrentWord(null);
        }

        bool foundSpot = false;

        foreach (RaycastHit2D hit in hitArray)
        {
            PosterGameInteraction currentInteraction = hit.collider.GetComponent<PosterGameInteraction>();

            // The first qualifying hit wins; default slots and deactivated slots are skipped.
            if (currentInteraction != null && currentInteraction.activated && !currentInteraction.isDefaultPosition)
            {
                // Dropping onto an occupied slot makes that slot send its previous word back to
                // the word's own original slot.
                currentInteraction.SetCurrentWord(currentSelectedWord);

                foundSpot = true;

                if (currentInteraction == currentSelectedWord.correctSetupInteraction)
                {
                    if (!TokenManager.instance.HasToken(currentSelectedWord.tokenName))
                    {
                        TokenManager.instance.AddToken(currentSelectedWord.tokenName);
                    }
                }

                // Placement dialogue plays only when a word comes from its default slot, not when
                // it moves between setup slots, and never while a hint is running.
                if (currentInteraction != previousInteraction && !currentInteraction.isDefaultPosition && previousInteraction.isDefaultPosition)
                {
                    if (!runningHint)
                    {
                        DialogueManager.instance.DialogueNotPausingGame = true;
                        DialogueManager.instance.ShowDialogue(currentSelectedWord.placedDialogue, CharacterManager.instance.interactiveCharacter, null);
                    }
                }

                // Any successful drop restarts the idle count used by Update.
                lastWordPlacedTimer = 0;

                break;
            }
        }

        if (!foundSpot)
        {
            currentSelectedWord.ResetToOriginalPosition();
        }

        // The dropped word gets z -0.06, which is lower than any z given to the sorted words
        // below.
        currentSelectedWord.transform.position = new Vector3(currentSelectedWord.transform.position.x, currentSelectedWord.transform.position.y, -0.06f);

        //sort the depth of all the words that do already have a position. words in the default position stay hidden behind the poster
        wordDepthSortList.Clear();

        for (int i = 0; i < posterWordArray.Length; i++)
        {
            if (posterWordArray[i] != currentSelectedWord)
            {
                if (posterWordArray[i].transform.position.z != 0)
                {
                    wordDepthSortList.Add(posterWordArray[i]);
                }
            }
        }

        wordDepthSortList.Sort(CompareWordsByZPosition);

		for (int i = 0; i < wordDepthSortList.Count; i++)
        {
			Transform t = wordDepthSortList [i].transform;
			// Sorted words are packed into fixed steps in their previous order; with three words
			// they get -0.05, -0.04 and -0.03.
			float zPos = -0.050f + i * 0.010f;

			t.position = new Vector3(t.position.x, t.position.y, zPos);
        }

        currentSelectedWord = null;

        // On completion the component unsubscribes, adds the completion token, stops any running
        // hint and disables itself.
        if (CheckAllWordTokens())
        {
            TokenManager.instance.checkTokenUpdate -= CheckTokens;
            TokenManager.instance.AddToken(tokenOnGameComplete);
            StopAllCoroutines();
            this.enabled = false;
        }
        else
        {
            SetupInteractionsForDefaults();
        }
    }
    //----------------------------------------------------------------------

    void SetupInteractionsForSelectedWord()
    {
        //disable all the interactions on the game setup, excpet the 'valid ones'
        if (currentSelectedWord != null)
        {
            // While dragging, every setup slot is made clickable.
            for (int i = 0; i < setupInteractionArray.Length; i++)
            {
                setupInteractionArray[i].SetClickable(true);
                setupInteractionArray[i].CheckClickable();
            }

            for (int i = 0; i < posterWordArray.Length; i++)
            {
                // Among the original slots, only the dragged word's own stays clickable.
                if (posterWordArray[i] == currentSelectedWord)
                {
                    posterWordArray[i].originalInteraction.SetClickable(true);
                }
                else
                {
                    posterWordArray[i].originalInteraction.SetClickable(false);
                }

                posterWordArray[i].originalInteraction.CheckClickable();
            }
        }
    }

    //----------------------------------------------------------------------

    void SetupInteractionsForDefaults()
    {
        // wordsPlaced is rebuilt here from slot contents, so it is current after each drop and at
        // Start.
        wordsPlaced = 0;

        for (int i = 0; i < setupInteractionArray.Length; i++)
        {
            if (setupInteractionArray[i].CurrentGameWord != null)
            {
                setupInteractionArray[i].SetClickable(true);
                wordsPlaced++;
            }
            else
            {
                setupInteractionArray[i].SetClickable(false);
            }

            setupInteractionArray[i].CheckClickable();

        }

        for (int i = 0; i < posterWordArray.Length; i++)
        {
            // An original slot is clickable only while it still holds its word.
            if (!posterWordArray[i].originalInteraction.IsEmptySpace)
            {
                posterWordArray[i].originalInteraction.SetClickable(true);
            }
            else
            {
                posterWordArray[i].originalInteraction.SetClickable(false);
            }

            posterWordArray[i].originalInteraction.CheckClickable();
        }
    }

    //----------------------------------------------------------------------

    void DisableAllInteractions()
    {
        for (int i = 0; i < setupInteractionArray.Length; i++)
        {
            setupInteractionArray[i].SetClickable(false);
            setupInteractionArray[i].CheckClickable();
        }

        for (int i = 0; i < posterWordArray.Length; i++)
        {

            posterWordArray[i].originalInteraction.SetClickable(false);
            posterWordArray[i].originalInteraction.CheckClickable();
        }
    }

    //----------------------------------------------------------------------

    bool CheckAllWordTokens()
    {
        // With an empty word array this returns true.
        for (int i = 0; i < posterWordArray.Length; i++)
        {
            if (!TokenManager.instance.HasToken(posterWordArray[i].tokenName))
            {
                return false;
            }
        }

        return true;
    }

    IEnumerator RunHint()
    {
        runningHint = true;

        // Plays each placed word's hint in slot order, waiting for each dialogue to finish before
        // the next.
        for (int i = 0; i < setupInteractionArray.Length; i++)
        {
            print("hint word " + i);

            if (setupInteractionArray[i].CurrentGameWord != null)
            {
                DialogueManager.instance.DialogueNotPausingGame = true;
                DialogueManager.instance.ShowDialogue(setupInteractionArray[i].CurrentGameWord.hintDialogue, mrsDullsworthCharacter, null);

                yield return new WaitUntil(DialogueHasFinished);
            }
        }

        Dialogue endHintDialogue = null;

        // Every word sits on a setup slot, yet the game has not completed, so the
        // incorrect-placement summary is chosen over the incomplete one.
        if (wordsPlaced == posterWordArray.Length)
        {
            endHintDialogue = gameIncorrectHintDialogue;
        }
        else
        {
            endHintDialogue = gameIncompleteHintDialogue;
        }

        DialogueManager.instance.DialogueNotPausingGame = true;
        DialogueManager.instance.ShowDialogue(endHintDialogue, mrsDullsworthCharacter, null);

        yield return new WaitUntil(DialogueHasFinished);

        // The hint gap is counted from the end of the final dialogue, not from when the hint
        // started.
        lastHintTimer = 0f;

        runningHint = false;
    }

    void CheckTokens()
    {
        bool previousViewingPoster = viewingPoster;

        // Called on every token update; a hint also runs when the player stops viewing the poster
        // with more than one word placed.
        viewingPoster = TokenManager.instance.HasToken("ViewingPosters");

        if (!viewingPoster && previousViewingPoster && !runningHint && wordsPlaced > 1)
        {
            StartCoroutine(RunHint());
        }
    }

    //----------------------------------------------------------------------
    bool DialogueHasFinished()
    {
        return !DialogueManager.instance.IsRunningDialouge;
    }

    //----------------------------------------------------------------------

    int CompareWordsByZPosition(PosterGameWord wordA, PosterGameWord wordB)
    {
        Vector3 wordAPos = wordA.transform.position;

        // Ascending z, so words with lower z come first in the sort.
        return wordAPos.z.CompareTo(wordB.transform.position.z);
    }


    //----------------------------------------------------------------------
    //SERIALISATION
    //----------------------------------------------------------------------

    protected override void DeserialiseTokens(string[] tokens)
    {
        // The first half of the tokens holds one word index per setup slot. This split matches
        // GetSerialisedString only when both arrays have the same length: 4 slots and 4 words give
        // 8 tokens, 0–3 indices and 4–7 depths.
        for (int i = 0; i < tokens.Length / 2; i++)
        {
            int posterWordArrayIndex = SerialisationUtility.DeserialiseInt(tokens[i]);

            // -1 marks an empty slot.
            if (posterWordArrayIndex > -1)
            {
                PosterGameWord word = posterWordArray[posterWordArrayIndex];

                setupInteractionArray[i].SetCurrentWord(word);
            }
        }

        int zPositionArrayStartIndex = tokens.Length / 2;

        // The second half holds one z value per word, in array order.
        for (int i = tokens.Length / 2; i < tokens.Length; i++)
        {
            float zPosition = SerialisationUtility.DeserialiseFloat(tokens[i]);

            int posterWordArrayIndex = i - zPositionArrayStartIndex;

            Transform t = posterWordArray [posterWordArrayIndex].transform;

            Vector3 newPos = t.position;
            newPos.z = zPosition;
            t.position = newPos;
        }
    }

    //----------------------------------------------------------------------

    public override string GetSerialisedString()
    {
        StringBuilder serialisedString = new StringBuilder();

        for (int i = 0; i < setupInteractionArray.Length; i++)
        {
            // Stays -1 for an empty slot or for a word not found in posterWordArray.
            int posterWordIndex = -1;

            if (setupInteractionArray[i].CurrentGameWord != null)
            {
                for (int j = 0; j < posterWordArray.Length; j++)
                {
                    if (posterWordArray[j] == setupInteractionArray[i].CurrentGameWord)
                    {
                        posterWordIndex = j;
                        break;
                    }
                }
            }

            serialisedString.Append(posterWordIndex);

            if (i < setupInteractionArray.Length - 1)
            {
                serialisedString.Append(serialisationSeparator);
            }
        }

        for (int i = 0; i < posterWordArray.Length; i++)
        {
            // The separator before each z also joins the slot half to the depth half.
            serialisedString.Append(serialisationSeparator);

            serialisedString.Append(posterWordArray[i].transform.position.z);
        }

        return serialisedString.ToString();
    }
}
