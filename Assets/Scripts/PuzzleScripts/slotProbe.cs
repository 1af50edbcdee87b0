/*
 * Trigger probe on a cable: entering a slotTrigger collider tells the parent telegramCable that it
 * is over that slot and where the slot is. Leaving a slot clears that state.
 */
using UnityEngine;

public class slotProbe : MonoBehaviour
{
    public telegramCable telegramC;

    public Transform slotTrans;
        // Use this for initialization
        void Start()
    {
        telegramC = GetComponentInParent<telegramCable>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerEnter(Collider other) //detects if other is a coloured slot
    {
        if (other.GetComponent<slotTrigger>())
        {
            telegramC.isOverSlot = true;
            telegramC.slotPosition = new Vector2(other.transform.position.x, other.transform.position.y);
            Debug.Log("found slot" + other.GetComponent<slotTrigger>().column + " " + other.GetComponent<slotTrigger>().row);
            telegramC.slotTransform = other.transform;
            slotTrans = other.transform;
        }

        else
        {
            // Any other collider counts as not being over a slot.
            telegramC.isOverSlot = false;
            Debug.Log("not over a slot");
        }
    }

    void OnTriggerExit (Collider other)
    {
        //check if still in slot trigger
        if (other.GetComponent<slotTrigger>())
        {
            telegramC.isOverSlot = false;
            // The fallback position is the cable's own position. The cable's slotTransform is left
            // unchanged.
            telegramC.slotPosition = new Vector2(telegramC.transform.position.x, telegramC.transform.position.y);
            slotTrans = null;
            Debug.Log("not over a slot");

        }
    }
}
