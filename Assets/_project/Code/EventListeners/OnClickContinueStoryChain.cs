/// <summary>
/// Turns a click, after any configured walk, into its own onClick event.
/// </summary>
public class OnClickContinueStoryChain : OnClickEventListener {

    public event System.Action onClick;

    protected override void DoAction() {
        if (onClick != null) {
            this.onClick();
        }
    }
}
