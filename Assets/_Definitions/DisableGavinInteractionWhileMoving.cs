/*
 * Each frame makes the Gavin interaction unclickable while Gavin is the interactive character or
 * the mover is moving, and clickable otherwise.
 */
using UnityEngine;

public class DisableGavinInteractionWhileMoving : MonoBehaviour
{
    [HideInInspector]
    public CharacterManager charManager;
    public CharacterMover mover;
    public SelectGavinInteraction gavinInteraction;

    void Start()
    {
        charManager = GameObject.Find("CharacterManager").GetComponent<CharacterManager>();
    }

    void Update()
    {
        if (charManager.interactiveCharacterName == "Gavin" || mover.isMoving == true)
        {
            gavinInteraction.SetClickable(false);
            gavinInteraction.CheckClickable();
        }

        // This test is the exact opposite of the first, so every frame exactly one branch runs.
        if (charManager.interactiveCharacterName != "Gavin" && mover.isMoving == false)
        {
            gavinInteraction.SetClickable(true);
            gavinInteraction.CheckClickable();
        }
    }
}
