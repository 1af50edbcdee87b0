/*
 * Drag-and-drop cable for the switchboard. Dragging moves the plug under the mouse and opens the
 * slot colliders. Releasing either returns the cable to its start or seats it on the slot reported
 * by its child slotProbe. Seating writes that slot's name into the puzzle's Lcoord (blue) or
 * Rcoord (red) and reruns the coordinate match. During a drag, the other cable's collider and the
 * popup's exit collider are off. LateUpdate keeps the cable inside the maxBox bounds every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class telegramCable : MonoBehaviour
{
    //different colored wires
    public enum WireNumber { blue, red };

    public WireNumber wireType;

    public bool canBeGrabbed;
    public bool isActive;
    /// <summary>
    /// isOverSlot, slotTransform and slotPosition are written by the child slotProbe.
    /// </summary>
    public bool isOverSlot;

    private bool wireHeld;

    public Transform slotTransform;

    //previous position of the wire before drag, directly attempt on the slot
    public Vector2 slotPosition;
    public Vector2 startPos;

    private SpineBodyAnimator spineBodyAnim;

    /// <summary>
    /// dragOffset is in screen pixels and is added to the mouse position; slotOffset is in world
    /// units and is added to the slot's position when the cable is seated.
    /// </summary>
    public Vector2 dragOffset = new Vector2(-70f, 10f);
    public Vector2 notSlottedOffset = new Vector2(-10f, 0f);
    public Vector2 slotOffset = new Vector2(-1.85f,0.28f);

    private bool isAnimating;

    private slotProbe SP;

    private BoxCollider boxCollider;
    public Vector3 colliderDragPos;
    public Vector3 colliderPlacePos;
    private Vector2 offset;

    [HideInInspector]
    public float minX, maxX, minY, maxY;

    public BoxCollider2D maxBox;

    public BoxCollider probeCollider;

    public bool slotted;

    public Transform parent;

    public PopupPuzzle popUpPuzzle;

    SwitchboardPuzzle switchboardPuzzle;

    void Start()
    {
        canBeGrabbed = true;
        boxCollider = GetComponent<BoxCollider>();

        SP = GetComponentInChildren<slotProbe>();

        spineBodyAnim = GetComponentInChildren<SpineBodyAnimator>();

        startPos = new Vector2 (transform.position.x, transform.position.y);
        // The SwitchboardPuzzle must sit on the same object as popUpPuzzle.
        switchboardPuzzle = popUpPuzzle.transform.GetComponent<SwitchboardPuzzle>();

        // The drag bounds are read only here, so moving maxBox later does not change the clamp.
        minX = maxBox.bounds.min.x;
        maxX = maxBox.bounds.max.x;
        minY = maxBox.bounds.min.y;
        maxY = maxBox.bounds.max.y;
    }

    void Update()
    {
    }

    void OnMouseDown()
    {
        // Plays the unplug sound only when lifting a seated cable, and only while the puzzle still
        // allows sounds.
        if (slotted == true)
        {
            if (switchboardPuzzle.canPlaySound == true)
                switchboardPuzzle.PlugOut.PlaySound();
        }
    }

    void OnMouseDrag() //while held, has a second off set to make it look like you are dragging the wire from near the bottom instead of the middle of the plug
    {
        //disables the ability to exit the puzzle while dragging the wire
        if (canBeGrabbed == true)
        {
            // Locks the popup's exit and opens every slot collider for the probe; OnMouseUp undoes
            // both.
            popUpPuzzle.exitCollider.exitCollider.enabled = false;
            switchboardPuzzle.enableAllSlots();

            // The other cable's collider stays off for the whole drag and is turned back on in
            // OnMouseUp.
            if (wireType == WireNumber.red)
            {
                switchboardPuzzle.BlueWire.boxCollider.enabled = false;
            }

            if (wireType == WireNumber.blue)
            {
                switchboardPuzzle.RedWire.boxCollider.enabled = false;
            }


            wireHeld = true;

            if (slotted == false)
            {
                offset = new Vector2(dragOffset.x, dragOffset.y);
            }

            if (slotted == true)
            {
                offset = new Vector2(dragOffset.x, dragOffset.y);
            }

            // The mouse position is shifted by offset in pixels and converted with the parent's z
            // as depth. For example, the mouse at (400,300) with dragOffset (-70,10) converts the
            // point (330,310).
            Vector3 mousePosition = new Vector3(Input.mousePosition.x + offset.x, Input.mousePosition.y + offset.y, parent.transform.position.z);
            Vector3 objPosition = Camera.main.ScreenToWorldPoint(mousePosition);

            

            // Lifting a cable marks the slot it was last recorded in as not activated.
            if (slotTransform != null)
                slotTransform.GetComponent<slotTrigger>().activated = false;

            transform.position = objPosition;

            // isAnimating makes the ready or remove animation start once per drag rather than
            // every frame; OnMouseUp clears it.
            if (isAnimating == false)
            {
                if (isOverSlot == false)
                    spineBodyAnim.animateCharacter(0, "ready", false);

                if (isOverSlot == true)
                    spineBodyAnim.animateCharacter(0, "remove", false);

                isAnimating = true;
            }
        }
    }

    void OnMouseUp()
    {
        if (wireType == WireNumber.red)
        {
            switchboardPuzzle.BlueWire.boxCollider.enabled = true;
        }

        if (wireType == WireNumber.blue)
        {
            switchboardPuzzle.RedWire.boxCollider.enabled = true;
        }


        //if not over a slot when dragged, go back to the position before dragging
        if (isOverSlot == false)
        {
            // Release away from a slot: the collider centre returns to its drag position, the
            // cable goes back to startPos, and the slots close.
            slotted = false;
            boxCollider.center = colliderDragPos;

            if (wireHeld == true)
            {
                // Because isAnimating was just cleared, the reset animation runs and this cable's
                // coordinate is emptied. The recheck then clears bothWiresPlugged, so call() does
                // nothing until both cables are seated again.
                isAnimating = false;
                StartCoroutine(waitForSeconds(1f, "EndDrag"));

                if (isAnimating == false)
                {
                    spineBodyAnim.animateCharacter(0, "reset", false);

                    if (wireType == WireNumber.blue)
                    {
                        switchboardPuzzle.Lcoord = string.Empty;
                        switchboardPuzzle.checkConvoCoords(switchboardPuzzle.Lcoord + switchboardPuzzle.Rcoord);
                    }

                    if (wireType == WireNumber.red)
                    {
                        switchboardPuzzle.Rcoord = string.Empty;
                        switchboardPuzzle.checkConvoCoords(switchboardPuzzle.Lcoord + switchboardPuzzle.Rcoord);
                    }


                }

                wireHeld = false;

            }

            switchboardPuzzle.disableAllSlots();

            transform.position = startPos;

            // The exit collider comes back two seconds after release.
            StartCoroutine(waitForSeconds(2f, "enableExit"));
        }

        //if over a slot, insert into the active slot
        if (isOverSlot == true && canBeGrabbed == true)
        {
            // Seating needs both a reported slot and a grabbable cable. If the cable is over a
            // slot but canBeGrabbed is false, neither release branch runs.
            slotted = true;

            if (wireType == WireNumber.blue)
            {
                // SP.slotTrans must still hold the slot. Its slotName is the column and row enum
                // names joined; for example, A and II give AII.
                switchboardPuzzle.Lcoord = SP.slotTrans.GetComponent<slotTrigger>().slotName;
                switchboardPuzzle.checkConvoCoords(switchboardPuzzle.Lcoord + switchboardPuzzle.Rcoord);
            }

            if (wireType == WireNumber.red)
            {
                switchboardPuzzle.Rcoord = SP.slotTrans.GetComponent<slotTrigger>().slotName;
                switchboardPuzzle.checkConvoCoords(switchboardPuzzle.Lcoord + switchboardPuzzle.Rcoord);
            }

            boxCollider.center = colliderPlacePos;

            isAnimating = false;
            StartCoroutine(waitForSeconds(1f, "EndDrag"));


            if (isAnimating == false)
            {
                spineBodyAnim.animateCharacter(0, "plugIn", false);
                switchboardPuzzle.PlugIn.PlaySound();
            }

            switchboardPuzzle.disableAllSlots();

            // The seated position is the slot's position plus slotOffset. A slot at (3,2) with the
            // default offset gives (1.15,2.28).
            slotPosition.x = slotTransform.position.x;
            slotPosition.y = slotTransform.position.y;

            Vector2 slotPos;
            slotPos.x = slotOffset.x;
            slotPos.y = slotOffset.y;

            transform.position = new Vector2(slotPosition.x + slotPos.x, slotPosition.y + slotPos.y);

            StartCoroutine(waitForSeconds(2f, "enableExit"));
        }
    }

    /// <summary>
    /// Runs one tagged action after the delay. EndDrag logs. completePuzzle marks this colour's
    /// wire correct. triggerConvo plays the plug sound, turns off further plug-out sounds and marks
    /// the slot activated. enableExit restores the popup's exit collider.
    /// </summary>
    IEnumerator waitForSeconds(float seconds, string toDo)
    {
        yield return new WaitForSeconds(seconds);

        if (toDo == "EndDrag")
        {
            EndDrag();
        }

        if (toDo == "completePuzzle")
        {
            if (wireType == WireNumber.blue)
            {
                switchboardPuzzle.Wire1Correct = true;
            }

            if (wireType == WireNumber.red)
            {
                switchboardPuzzle.Wire2Correct = true;
            }
        }

        if (toDo == "triggerConvo" && toDo != "completePuzzle")
        {
            switchboardPuzzle.PlugIn.PlaySound();
            switchboardPuzzle.canPlaySound = false;
            SP.slotTrans.GetComponent<slotTrigger>().PlayConversation();
        }

        if (toDo == "enableExit")
        {
            popUpPuzzle.exitCollider.exitCollider.enabled = true;
        }

    }

    /// <summary>
    /// Makes the cable grabbable again after the given delay.
    /// </summary>
    IEnumerator waitForConvoEnd (float convoLength)
    {
        yield return new WaitForSeconds(convoLength);
        canBeGrabbed = true;
    }

    void EndDrag()
    {
            Debug.Log("Drag ended!");
    }

    //when entering a slot
    public void EnterSlot(Vector2 slotV2)
    {
        transform.position = new Vector3(slotV2.x, slotV2.y, parent.transform.position.z);
    }

    /// <summary>
    /// Undoes the lock that SwitchboardPuzzle.call() puts on the cable.
    /// </summary>
    public void ResetWirePos()
    {
        transform.position = new Vector2(startPos.x, startPos.y);
        canBeGrabbed = true;
    }

    void LateUpdate()
    {
        // Runs after any drag update in the frame. With x bounds -5 to 5, an x of 7 becomes 5, and
        // z is pinned to the parent's.
        float clampX = Mathf.Clamp(transform.position.x, minX, maxX);
        float clampY = Mathf.Clamp(transform.position.y, minY, maxY);
        transform.position = new Vector3(clampX, clampY, parent.transform.position.z);
    }
}
