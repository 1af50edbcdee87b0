/*
 * Tracks whether a foot collider linked to an allowed tag enters, stays in or leaves this object's
 * 3D trigger volumes, and exposes the result as three flags for other code to poll. Triggered is
 * cleared 0.1 seconds after each entry by resetTriggered. Only ActiveState is saved, and it
 * enables or disables every box collider.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// A 3D BoxCollider, so the trigger callbacks below receive 3D Collider arguments.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class ProximityTrigger : SerialisationBehaviour
{
    /// <summary>
    /// Matched against both the foot collider's own tag and its parent's tag.
    /// </summary>
    public string[] tagToTriggerOn;
    public bool ActiveState;
    public BoxCollider[] colliders;
    public bool Triggered { get; set; }
    public bool TriggerIsStaying { get; set; }
    public bool TriggerExited { get; set; }

    virtual protected string gizmoIconName
    {
        get
        {
            return "Icons/ProximityInteractionIcon.png";
        }
    }

    virtual protected void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, gizmoIconName, true);
    }
    
    /// <summary>
    /// Reset in the editor and Awake both mark every BoxCollider as a trigger, so trigger callbacks
    /// fire instead of collisions.
    /// </summary>
    void Reset()
    {
        colliders = GetComponents<BoxCollider>();
        foreach (var boxCollider in colliders)
        {
            boxCollider.isTrigger = true;
        }
    }

    void Awake()
    {
        colliders = GetComponents<BoxCollider>();
        foreach (var boxCollider in colliders)
        {
            boxCollider.isTrigger = true;
        }

        SetActiveState(ActiveState);
    }

    public override void Start()
    {
        base.Start();
        // Applied again here so a change to ActiveState made after Awake reaches the colliders.
        SetActiveState(ActiveState);

    }

    void Update() { 

    }

    #region SetActiveState
    public void SetActiveState(bool state)
    {
        ActiveState = state;
        foreach (var collider in colliders)
        {
            collider.enabled = state;
        }
    }
    #endregion

    #region OnTriggerEnter
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("FootCollider"))
        {
            foreach (var allowedTags in tagToTriggerOn)
            {
                if (other.transform.parent.CompareTag(allowedTags))
                {
                     Triggered = true;
                }
                if (other.CompareTag(allowedTags))
                {
                     Triggered = true;
                }
            }
        }
        // Runs for every entry, qualifying or not. Example: a second entry 0.05 s after the first
        // doesn't delay clearing, because the first coroutine still clears Triggered 0.1 s after
        // the first entry.
        StartCoroutine(resetTriggered(false));
    }
    #endregion

    #region OnTriggerExit
    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("FootCollider"))
        {
            foreach (var allowedTags in tagToTriggerOn)
            {
                // A parent-tag match clears Triggered and TriggerIsStaying at once and raises
                // TriggerExited. A match on the collider's own tag instead clears all three after
                // 0.1 s through resetTriggered(true).
                if (other.transform.parent.CompareTag(allowedTags))
                {
                    Triggered = false;
                    TriggerIsStaying = false;
                    TriggerExited = true;                    
                }
                if (other.CompareTag(allowedTags))
                {
                    StartCoroutine(resetTriggered(true)); ;
                }
            }
        }
    }
    #endregion
   
    #region OnTriggerStay
    /// <summary>
    /// Unity calls this every physics step while the overlap lasts, so TriggerIsStaying is set
    /// again after a reset clears it, as long as the foot stays inside.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("FootCollider"))
        {
            foreach (var allowedTags in tagToTriggerOn)
            {
                if (other.transform.parent.CompareTag(allowedTags))
                {
                    TriggerIsStaying = true;
                }
                if (other.CompareTag(allowedTags))
                {
                    TriggerIsStaying = true;
                }
                
            }
        }
    }
    #endregion

    /// <summary>
    /// The enter path passes stay false, so TriggerIsStaying survives it; the exit path passes
    /// true.
    /// </summary>
    public IEnumerator resetTriggered(bool stay)
    {
        yield return new WaitForSeconds(0.1f);
        TriggerExited = false;
        Triggered = false;
        if(stay)
            TriggerIsStaying = false;
    }
    protected override void DeserialiseTokens(string[] tokens)
    {
        // An empty first token keeps the inspector value. Only the field is set here; the
        // colliders follow it when SetActiveState runs, as in Awake and Start.
        if (string.IsNullOrEmpty(tokens[0]) == false)
        {
            ActiveState = SerialisationUtility.DeserialiseBool(tokens[0]);
        }

    }
    public override string GetSerialisedString()
    {
        // Only ActiveState is saved; the three trigger flags start false after a load.
        return SerialisationUtility.Serialise(ActiveState);
    }
    public override bool IsSingleInstance { get { return false; } }
}
