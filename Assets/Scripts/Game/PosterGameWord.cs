/*
 * A draggable word, positioned by parenting it to a slot and zeroing its local position. While
 * dragging, it follows the mouse at a fixed z of -0.1. On button release it hands the drop to
 * PosterGame.DeselectCurrentWord, which places it or resets it.
 */
using UnityEngine;

public class PosterGameWord : MonoBehaviour
{
    public PosterGame posterGame;
    public PosterGameInteraction originalInteraction;
    public PosterGameInteraction correctSetupInteraction;
    public Dialogue placedDialogue;
    public Dialogue hintDialogue;
    public string tokenName;
    bool isDragging;

    //-------------------------------------------------------------------

    void Awake()
    {
        ResetToOriginalPosition();
    }

    //-------------------------------------------------------------------

    public void ResetToOriginalPosition()
    {
        transform.parent = originalInteraction.transform;
        transform.localPosition = Vector3.zero;
        isDragging = false;

        // Registering with the slot keeps the slot's CurrentGameWord in step with the word's
        // parent.
        originalInteraction.SetCurrentWord(this);
    }

    //-------------------------------------------------------------------

    public void StartDragging(Vector3 touchPosition)
    {
        isDragging = true;
    }

    //-------------------------------------------------------------------

    public void SetNewInteractionParent(PosterGameInteraction gameInteraction)
    {
        transform.parent = gameInteraction.transform;
        transform.localPosition = Vector3.zero;
    }

    //-------------------------------------------------------------------

    void Update()
    {
        if (isDragging)
        {
            if (Input.GetMouseButton(0))
            {
                // ScreenToWorldPoint takes z as distance from the camera, so the +10 gives a point
                // in front of it before z is overridden.
                Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition + Vector3.forward * 10);
                pos.z = -0.1f;
                transform.position = pos;
            }
            else
            {
                isDragging = false;
                // The flag is cleared before the callback, so the drop is resolved once per
                // release.
                posterGame.DeselectCurrentWord();
            }
        }
    }
}
