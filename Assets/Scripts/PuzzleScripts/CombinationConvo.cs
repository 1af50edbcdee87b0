using UnityEngine;

public class CombinationConvo : MonoBehaviour
{
    public string Coordinates;
    public Conversation convo;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void checkConvo(string CheckCoords)
    {
        // Needs an exact, case-sensitive match. A null convo makes a match do nothing.
        if (Coordinates == CheckCoords && convo != null)
        {
            ConversationTimelineManager.instance.RunConversation(convo, null);
        }
    }
}
