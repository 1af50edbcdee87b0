using UnityEngine;

public class UpdateSwitchboardNames : MonoBehaviour
{
    public SwitchboardPuzzle switchboard;
        // Use this for initialization
        void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Both methods only forward to switchboard, which must be assigned.
    /// </summary>
    public void updateSwitchboardtext ()
    {
        switchboard.setCurrentCycle();
    }

    public void updateSwitchboardTick ()
    {
        switchboard.setCurrentTick();
    }
}
