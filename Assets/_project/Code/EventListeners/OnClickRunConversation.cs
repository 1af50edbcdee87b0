/*
 * Runs the configured conversation on click, with no callback when it ends.
 */
using UnityEngine;
using JalviVo;

public class OnClickRunConversation : OnClickEventListener {

    public Conversation conversation;

    protected override void DoAction() {
        ConversationTimelineManager.instance.RunConversation(conversation, null);
    }
}
