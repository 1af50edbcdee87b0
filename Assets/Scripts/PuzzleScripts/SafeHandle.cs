/*
 * Pulling the handle checks the safe combination, then plays a win or fail animation on the
 * handle. Only on a win does it unlock the safe, after waiting long enough for the win animation
 * to finish.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class SafeHandle : MonoBehaviour
{
    public Animator handleAnimator;
    public float winAnimLength;
    public float failAnimLength;

    public SafePuzzle safePuzzle;
    private bool correct;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    //
    // interaction function
    //

    public void OnTouchEnd(OnTapData data)
    {
        StartCoroutine(PlayAnim(winAnimLength));
    }


    /// <summary>
    /// The wait is set to winAnimLength or failAnimLength according to the result, whatever value
    /// was passed in. unlockSafe runs only after the win delay.
    /// </summary>
    private IEnumerator PlayAnim(float animLength)
    {
        safePuzzle.CheckCombination();
        if (safePuzzle.correct == true)
        {
            animLength = winAnimLength;
            handleAnimator.SetTrigger("winPuzzle");
            yield return new WaitForSeconds(animLength);
            safePuzzle.unlockSafe();
        }

        if (safePuzzle.correct == false)
        {
            animLength = failAnimLength;
            handleAnimator.SetTrigger("failPuzzle");
            yield return new WaitForSeconds(animLength);
        }
    }
}
