/*
 * Holds a four-digit safe combination. Buttons step each current digit through 0 to 9 with
 * wraparound. CheckCombination compares all four digits with value1 to value4 and stores the
 * answer in correct, and unlockSafe tells the PopupPuzzle on the same object that the puzzle is
 * complete. CheckCombination must run before correct is read.
 */
using UnityEngine;
using System;

public class SafePuzzle : MonoBehaviour
{
    private PopupPuzzle popupPuzzle;

    [HideInInspector]
    public int currentValue1;

    [HideInInspector]
    public int currentValue2;

    [HideInInspector]
    public int currentValue3;

    [HideInInspector]
    public int currentValue4;

    /// <summary>
    /// The target combination, set in the inspector. The buttons can only reach values from 0 to 9.
    /// </summary>
    public int value1;
    public int value2;
    public int value3;
    public int value4;

    public bool correct;

    //
    // events
    //

    public event Action onDoneEvent;

    /// <summary>
    /// All four dials start at 0 each time the component starts.
    /// </summary>
    void Start()
    {
        popupPuzzle = GetComponent<PopupPuzzle>();
        currentValue1 = 0;
        currentValue2 = 0;
        currentValue3 = 0;
        currentValue4 = 0;
    }

    public void CheckCombination()
    {
        if (currentValue1 == value1 && currentValue2 == value2 && currentValue3 == value3 && currentValue4 == value4)
        {
            Debug.Log("HOORAY");
            correct = true;
        }
        else
        {
            correct = false;
        }
    }

    public void unlockSafe()
    {
        popupPuzzle.puzzleComplete();
    }

    /// <summary>
    /// All four addValue methods follow this pattern: add, then wrap. Example: 9 plus 1 gives 10,
    /// which resets to 0; 0 minus 1 gives -1, which becomes 9.
    /// </summary>
    public void addValue1(int amount)
    {
        if (currentValue1 < 10)
        {
            currentValue1 += amount;
        }

        if (currentValue1 > 9)
        {
            currentValue1 = 0;
        }

        if (currentValue1 < 0)
        {
            currentValue1 = 9;
        }
    }

    public void addValue2(int amount)
    {
        if (currentValue2 < 10)
        {
            currentValue2 += amount;
        }

        if (currentValue2 > 9)
        {
            currentValue2 = 0;
        }

        if (currentValue2 < 0)
        {
            currentValue2 = 9;
        }
    }

    public void addValue3(int amount)
    {
        if (currentValue3 < 10)
        {
            currentValue3 += amount;
        }

        if (currentValue3 > 9)
        {
            currentValue3 = 0;
        }

        if (currentValue3 < 0)
        {
            currentValue3 = 9;
        }
    }

    public void addValue4(int amount)
    {
        if (currentValue4 < 10)
        {
            currentValue4 += amount;
        }

        if (currentValue4 > 9)
        {
            currentValue4 = 0;
        }

        if (currentValue4 < 0)
        {
            currentValue4 = 9;
        }
    }
}
