using UnityEngine;

public class CallSwitchboardCustomer : MonoBehaviour
{
    private Interaction click;

    public SwitchboardPuzzle switchboardPuzzle;

    // Use this for initialization
    void Start()
    {
        // Needs an Interaction on this object. Each completed interaction places one switchboard
        // call.
        click = GetComponent<Interaction>();
        click.onDoneEvent += DoCall;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void DoCall()
    {
        switchboardPuzzle.call();
        Debug.Log("clicked phone");
    }
}
