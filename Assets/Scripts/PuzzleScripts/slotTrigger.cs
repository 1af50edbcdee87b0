using UnityEngine;

public class slotTrigger : MonoBehaviour
{
    //column can be A-E, row can be I to V
    public enum Column { A, B, C, D, E };
    public enum Row { I, II, III, IV, V};

    public Column column;
    public Row row;

    public bool enabled;

    public BoxCollider boxCollider;

    public string slotName;
    public bool activated;
    // Use this for initialization
    void Start()
    {
        boxCollider = GetComponent<BoxCollider>();
        // The collider starts off, so probes ignore this slot until setEnabled(true).
        setEnabled(false);
        // Joins the enum names; for example, column C and row IV give "CIV".
        slotName = column + "" + row;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void setEnabled(bool colliderEnabled)
    {
        boxCollider.enabled = colliderEnabled;
    }

    public void OnTouchEnd(OnTapData data)
    {

    }

    public void PlayConversation()
    {
        activated = true;
        Debug.Log(column+""+row+" played convo");
    }

}
