/*
 * Sets an Interaction's clickable or active flag in three calls that must come in order:
 * InteractionFind picks the target by object name, InteractionAffect stores the value, and
 * InteractionClickType applies it and clears the target.
 */
using UnityEngine;

public class AnimatorSetClickState : MonoBehaviour {
    private string currentClickState;
    private Interaction currentInteraction;
    private bool currentBool;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void InteractionFind(string interaction)
    {
        currentInteraction = GameObject.Find(interaction).GetComponent<Interaction>();
    }

    public void InteractionAffect(int state)
    {
        // Only 0 and 1 change the stored value; other numbers keep the previous one.
        if (state == 0)
        {
            currentBool = false;
        }
        if (state == 1)
        {
            currentBool = true;
        }
    }
    public void InteractionClickType(string type)
    {
        // Type names other than "Clickable" and "Active" set nothing but still run CheckClickable
        // and the log.
        if (type == "Clickable")
        {
            currentInteraction.SetClickable(currentBool);
        }
        if (type == "Active")
        {
            currentInteraction.SetActive(currentBool);
        }
        currentInteraction.CheckClickable();
        Debug.Log(currentInteraction.transform.name + " is now " + currentBool);
        currentInteraction = null;
        currentClickState = null;
    }

    [System.Serializable]
    public class InteractionToAffect
    {
        public Interaction[] interaction;
        public enum ClickState
        {
            Clickable,
            Activated,
            Puzzle,
            Carry
        };
        public ClickState clickState;
    }
}
