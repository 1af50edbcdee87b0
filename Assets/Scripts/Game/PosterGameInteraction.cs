/*
 * A slot that can hold one poster word. Touching an occupied slot starts dragging its word and
 * selects it in the PosterGame, but only when no word is already selected. Assigning a different
 * word sends the current one back to its original slot, removing its token first if this was its
 * correct slot.
 */
using UnityEngine;

public class PosterGameInteraction : Interaction
{
    public bool isDefaultPosition = true;
    PosterGameWord currentGameWord;

    //-------------------------------------------------------------------

    public PosterGameWord CurrentGameWord { get { return currentGameWord; } }
    public bool IsEmptySpace { get { return currentGameWord == null; } }

    //-------------------------------------------------------------------

    void OnTouchStart(OnTapData tapData)
    {
        if (currentGameWord != null)
        {
            PosterGame game = currentGameWord.posterGame;

            if (game.CurrentWord == null)
            {
                currentGameWord.StartDragging(tapData.worldPosition);
                game.SetSelectedWord(currentGameWord);
            }
        }
    }

    //-------------------------------------------------------------------

    public void SetCurrentWord(PosterGameWord word)
    {
        // Passing the word already held skips the reset, so the call back from
        // ResetToOriginalPosition into the original slot does not repeat.
        if (word != currentGameWord && currentGameWord != null)
        {
            if (currentGameWord.correctSetupInteraction == this) TokenManager.instance.TakeToken(currentGameWord.tokenName);
            currentGameWord.ResetToOriginalPosition();
        }

        currentGameWord = word;

        if (currentGameWord != null)
        {
            currentGameWord.SetNewInteractionParent(this);
        }
    }
}
