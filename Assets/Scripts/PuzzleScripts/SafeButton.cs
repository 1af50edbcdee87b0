/*
 * One up or down arrow for one of the four safe digits. Each tap plays the button's click
 * animation, steps the matching SafePuzzle digit by plus or minus one, and shows that digit's new
 * value in text. The parent SafePuzzle is looked up in Start, so the button must sit under it in
 * the hierarchy.
 */
using UnityEngine;

public class SafeButton : MonoBehaviour
{
    public SafePuzzle safePuzzle;

    public TextMesh text;

    private int currentAmount;

    private Animator animator;

    //variables for setting values on the button
    public enum Direction
    {
        up,
        down
    };

    public enum Number
    {
        one,
        two,
        three,
        four
    };

    /// <summary>
    /// Together with number, picks which of the eight branches in OnTouchEnd runs.
    /// </summary>
    public Direction direction;

    public Number number;

    // Use this for initialization
    void Start()
    {
        animator = GetComponentInChildren<Animator>();
        safePuzzle = GetComponentInParent<SafePuzzle>();
        currentAmount = 0;
        // At start every button shows digit one's value, whatever its number, until it is first
        // tapped.
        text.text = safePuzzle.currentValue1.ToString();
    }

    // Update is called once per frame
    void Update()
    {
    }

    //
    // Interaction Functions
    //

    public void OnTouchEnd(OnTapData data)
    {
        animator.SetTrigger("clickButton");
        // Exactly one branch matches a given direction and number. For example, down on two calls
        // addValue2(-1), so a digit of 0 wraps to 9 and 9 is displayed.
        if (direction == Direction.up && number == Number.one)
        {
            safePuzzle.addValue1(1);
            text.text = safePuzzle.currentValue1.ToString();
        }

        if (direction == Direction.down && number == Number.one)
        {
            safePuzzle.addValue1(-1);
            text.text = safePuzzle.currentValue1.ToString();
        }

        if (direction == Direction.up && number == Number.two)
        {
            safePuzzle.addValue2(1);
            text.text = safePuzzle.currentValue2.ToString();
        }

        if (direction == Direction.down && number == Number.two)
        {
            safePuzzle.addValue2(-1);
            text.text = safePuzzle.currentValue2.ToString();
        }

        if (direction == Direction.up && number == Number.three)
        {
            safePuzzle.addValue3(1);
            text.text = safePuzzle.currentValue3.ToString();
        }

        if (direction == Direction.down && number == Number.three)
        {
            safePuzzle.addValue3(-1);
            text.text = safePuzzle.currentValue3.ToString();
        }

        if (direction == Direction.up && number == Number.four)
        {
            safePuzzle.addValue4(1);
            text.text = safePuzzle.currentValue4.ToString();
        }

        if (direction == Direction.down && number == Number.four)
        {
            safePuzzle.addValue4(-1);
            text.text = safePuzzle.currentValue4.ToString();
        }
    }
}
