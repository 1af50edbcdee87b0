/*
 * Story event that turns off touch input and plays the show animation on each listed interaction's
 * highlight circle. OnEventUpdate then counts highlightTime seconds, after which hide plays the
 * hide animation, restores input and ends the event. Entry and hide share preEnterInputState, so
 * input goes back to whatever it was before entry.
 */
using UnityEngine;

public class HighlightSomeInteractionsStoryEvent : StoryEvent {

    public Interaction[] interactionsToHighlight;
    public float highlightTime = 1f;

    /// <summary>
    /// Seconds since the highlight began; OnEventEnter does not reset it, OnRewind does.
    /// </summary>
    private float count;
    private bool preEnterInputState;

    public override bool hasExitCondition {
        get { return false; }
    }

    public override string description {
        get {
            return "show " + interactionsToHighlight.Length + " interactions for " + highlightTime + "s";
        }
    }

    public override void OnEventEnter()
    {
        preEnterInputState = TouchManager.instance.inputEnabled;
        TouchManager.instance.inputEnabled = false;

        foreach(Interaction interaction in interactionsToHighlight) {
            // Highlights are found by name: an interaction named X needs a scene object named
            // XHighlight with a TouchPromptCircle.
            string hlName = interaction.name + "Highlight";
            TouchPromptCircle tpc = GameObject.Find(hlName).GetComponent<TouchPromptCircle>();
            tpc.ShowPrompt(interaction.transform.position, HighlightManager.instance.showAllAnimation);
        }
    }

    public void hide(){
        foreach(Interaction interaction in interactionsToHighlight) {
            string hlName = interaction.name + "Highlight";
            TouchPromptCircle tpc = GameObject.Find(hlName).GetComponent<TouchPromptCircle>();
            tpc.ShowPrompt(interaction.transform.position, HighlightManager.instance.hideAllAnimation);
        }

        // Restoring the saved value rather than true keeps input off if it was already off on
        // entry.
        TouchManager.instance.inputEnabled = preEnterInputState;
        manager.EndCurrentEvent(this);
    }

    public override void OnEventUpdate()
    {
        count += Time.deltaTime;
        // The test is strict: with highlightTime 1, hide runs on the first frame where the summed
        // delta time exceeds 1 second.
        if(count > highlightTime) hide();
    }

    public override void OnRewind(){
        count = 0;
    }
    
    public override void OnFastForward () {
    	OnEventEnter();
    }
}
